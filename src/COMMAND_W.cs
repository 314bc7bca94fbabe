/*
 * Struct holding four integer work fields; Initialize sets each one to zero.
 */
using UnityEngine;

// コマンドワークタイプ
public struct COMMAND_W
{
	public int			mCRNo;
	public int			mCIo;
	public int			mCTimer;
	public int			mCOk;

	//初期化
	public void Initialize() {
		mCRNo		= 0;
		mCIo		= 0;
		mCTimer		= 0;
		mCOk		= 0;
	}

}
