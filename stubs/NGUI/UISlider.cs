// Stand-in for the NGUI UI library: UISlider, a progress bar the player drags. Not the real library.
public class UISlider : UIProgressBar
{
}
