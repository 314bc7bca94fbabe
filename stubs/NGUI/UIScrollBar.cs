// Stand-in for the NGUI UI library: UIScrollBar, a slider that scrolls a view. Not the real library.
public class UIScrollBar : UISlider
{
}
