using UnityEngine;

/// <summary>
/// 自機モーション番号.
/// The value is the motion index GameManager walks from 0 to Player.GetMotionResourceLength();
/// Player.GetMotionResourceType tells whether a motion is shared (Game/PACOM) or per fighter
/// (Game/PMnnnn), and Player.GetMotionAnimName gives its clip name.
/// </summary>
public enum PLAYER_MOTION
{
	// 共有モーション
	PLMOTION_NORMAL = 0,	// 立ち
	PLMOTION_WALK_F,		// 前歩き
	PLMOTION_WALK_B,		// 後ろ歩き
	PLMOTION_STEP_F,		// 前ステップ
	PLMOTION_STEP_B,		// 後ろステップ
	PLMOTION_DASH,			// ダッシュ
	PLMOTION_JUMP,			// ジャンプ
	PLMOTION_SIT,			// しゃがみ
	PLMOTION_GUARD,			// 立ちガード
	PLMOTION_SIT_GUARD,		// しゃがみガード
	PLMOTION_DAMAGE,		// やられ
	PLMOTION_DOWN,			// ダウン
	PLMOTION_PIYO,			// ピヨり
	PLMOTION_NAGE,			// 投げ
	PLMOTION_NAGERARE,		// 投げられ
	PLMOTION_JATTACK,		// ジャンプ攻撃
	PLMOTION_ATEMI,			// 当て身

	// キャラクター別モーション
	PLMOTION_APPEAR,		// 登場
	PLMOTION_WIN,			// 勝利
	PLMOTION_LOSE,			// 敗北
	PLMOTION_PUNCH,			// パンチ
	PLMOTION_KICK,			// キック
	PLMOTION_SPECIAL,		// 必殺技
	PLMOTION_EXSP,			// 超必殺技

	PLMOTION_MAX
}
