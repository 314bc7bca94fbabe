// Stand-in for the NGUI UI library: NGUIText, here only its text alignment names. Not the real library.
public static class NGUIText
{
	public enum Alignment
	{
		Automatic = 0,
		Left = 1,
		Center = 2,
	}
}
