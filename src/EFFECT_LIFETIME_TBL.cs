/*
 * Pairs an integer number with a float lifetime, both set by the constructor.
 */
using UnityEngine;

// エフェクトワークタイプ
public class EFFECT_LIFETIME_TBL
{
	public	int	mNo;
	public	float	mLifeTime;


	// 初期化
	public EFFECT_LIFETIME_TBL(int No, float LifeTime)
	{
		mNo			= No;
		mLifeTime	= LifeTime;
	}
}
