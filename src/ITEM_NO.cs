// アイテム番号
// A prize item, numbered as its sprite name (ITEMnnnn shows sprite Itemnnnn).
public enum ITEM_NO
{
	ITEM0000_PORING		= 0,
	ITEM0002_FUETOKAGE	= 2,
	ITEM0003_DOSHITA	= 3,
	ITEM0004_GRUN		= 4,
	ITEM0005_HALOHALO	= 5,
	ITEM0006_KISS		= 6,
	ITEM0007_HURIFURI	= 7,
}
