/*
 * Pairs a name with an integer command array; the constructor stores the array reference itself,
 * not a copy.
 */
using UnityEngine;

// スキルデータタイプ
public struct SKILL_DATA_TBL
{
	public string		mName;
	public int[]		mCommand;

	// 初期化
	public SKILL_DATA_TBL(string Name, int[] Command)
	{
		mName			= Name;
		mCommand		= Command;
	}
}
