// Stand-in for the NGUI UI library: UIBasicSprite, the common base of sprites and textures. Not the real library.
public class UIBasicSprite : UIWidget
{
}
