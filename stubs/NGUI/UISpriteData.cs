// Stand-in for the NGUI UI library: UISpriteData, the size of one atlas entry. Not the real library.
public class UISpriteData
{
	public int width;
	public int height;
}
