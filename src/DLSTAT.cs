// ダウンロード状態
// The wait loops poll different names for "not ready yet" (BootManager LOAD, GameManager UNKNOWN,
// MenuManager DECODING, ShopMode PROGRESS, Title BUSY) on a status that still holds its default,
// so those names all share the default value 0.
public enum DLSTAT
{
	UNKNOWN		= 0,
	LOAD		= 0,
	PROGRESS	= 0,
	DECODING	= 0,
	BUSY		= 0,
	OK,
	LOADED,
	ERROR,
}
