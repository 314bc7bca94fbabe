// Stand-in for the NGUI UI library: UITexture, a widget showing a whole texture (kept in mainTexture).
// Not the real library.
public class UITexture : UIWidget
{
}
