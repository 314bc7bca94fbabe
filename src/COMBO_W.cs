/*
 * Struct holding five integer work fields; Initialize resets all of them to zero.
 */
using UnityEngine;

// コンボワークタイプ
public struct COMBO_W
{
	public int			mCRNo;
	public int			mCIo;
	public int			mCPtr;
	public int			mCTimer;
	public int			mCOk;

	//初期化
	public void Initialize() {
		mCRNo		= 0;
		mCIo		= 0;
		mCPtr		= 0;
		mCTimer		= 0;
		mCOk		= 0;
	}
}
