using UnityEngine;

using MiniJSON;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 自機データ関連クラス.
/// Reads the attack tables PL_nnnn.seq (a JSON list of PLATTACK_SEQ) and PL_nnnn.hit (a JSON list
/// of PLATTACK_DATA) of the download content. Each list element is an object whose keys are the
/// field names; a missing key keeps the Initialize() value. Enum fields take the member name or its
/// number, and mAttackOffset is a list [x, y, z]. In a step, mActionNo 1 marks a shell launch: the
/// step fires a Shell carrying its hit data instead of hitting with the bone.
/// </summary>
public class PlayerData
{
	// ピヨりゲージ最大値
	public const int PIYO_MAX = 100;

	/**********************************************//**
	* @brief Json->PLATTACK_SEQ
	* @param str:jsonファイルを格納したString
	* @return 攻撃シーケンステーブル(エラー時はnull)
	**************************************************/
	public static PLATTACK_SEQ[] Json2PLATTACK_SEQ(string jsonStr) {
		List<object> list = Json.Deserialize(jsonStr) as List<object>;
		if (list == null) {
			Debug.Log("Json2PLATTACK_SEQ : Json string Error.");
			return null;
		}

		PLATTACK_SEQ[] seq = new PLATTACK_SEQ[list.Count];
		for (int cnt = 0; cnt < list.Count; cnt++) {
			Dictionary<string,object> work = list[cnt] as Dictionary<string,object>;
			PLATTACK_SEQ s = new PLATTACK_SEQ();
			if (work != null) {
				s.mStartTime	= GetFloat(work, "mStartTime", s.mStartTime);
				s.mEndTime		= GetFloat(work, "mEndTime", s.mEndTime);
				s.mBlendFrame	= GetFloat(work, "mBlendFrame", s.mBlendFrame);
				s.mAnmNo		= (PLAYER_MOTION)GetEnum(work, "mAnmNo", typeof(PLAYER_MOTION), (int)s.mAnmNo);
				s.mAttackNo		= GetInt(work, "mAttackNo", s.mAttackNo);
				s.mCommandOk	= GetInt(work, "mCommandOk", s.mCommandOk);
				s.mCancelFlag	= GetInt(work, "mCancelFlag", s.mCancelFlag);
				s.mEffectNo		= GetInt(work, "mEffectNo", s.mEffectNo);
				s.mSoundNo		= GetInt(work, "mSoundNo", s.mSoundNo);
				s.mActionNo		= GetInt(work, "mActionNo", s.mActionNo);
			}
			seq[cnt] = s;
		}
		return seq;
	}

	/**********************************************//**
	* @brief Json->PLATTACK_DATA
	* @param str:jsonファイルを格納したString
	* @return 攻撃データテーブル(エラー時はnull)
	**************************************************/
	public static PLATTACK_DATA[] Json2PLATTACK_DATA(string jsonStr) {
		List<object> list = Json.Deserialize(jsonStr) as List<object>;
		if (list == null) {
			Debug.Log("Json2PLATTACK_DATA : Json string Error.");
			return null;
		}

		PLATTACK_DATA[] hit = new PLATTACK_DATA[list.Count];
		for (int cnt = 0; cnt < list.Count; cnt++) {
			Dictionary<string,object> work = list[cnt] as Dictionary<string,object>;
			PLATTACK_DATA h = new PLATTACK_DATA();
			if (work != null) {
				h.mAttackPow	= GetInt(work, "mAttackPow", h.mAttackPow);
				h.mDamageType	= (DT_KIND)GetEnum(work, "mDamageType", typeof(DT_KIND), (int)h.mDamageType);
				h.mHitStopMy	= GetInt(work, "mHitStopMy", h.mHitStopMy);
				h.mHitStopVs	= GetInt(work, "mHitStopVs", h.mHitStopVs);
				h.mHitMark		= (HMK_KIND)GetEnum(work, "mHitMark", typeof(HMK_KIND), (int)h.mHitMark);
				h.mHitBack		= GetInt(work, "mHitBack", h.mHitBack);
				h.mHitBackGuard	= GetInt(work, "mHitBackGuard", h.mHitBackGuard);
				h.mHitVec		= GetInt(work, "mHitVec", h.mHitVec);
				h.mPiyoPow		= GetInt(work, "mPiyoPow", h.mPiyoPow);
				h.mCombo		= GetInt(work, "mCombo", h.mCombo);
				h.mQueke		= GetInt(work, "mQueke", h.mQueke);
				h.mKezuri		= GetInt(work, "mKezuri", h.mKezuri);
				h.mGuardOk		= GetInt(work, "mGuardOk", h.mGuardOk);
				h.mSPpoint		= GetInt(work, "mSPpoint", h.mSPpoint);
				h.mSPnohit		= GetInt(work, "mSPnohit", h.mSPnohit);
				h.mAttackID		= GetInt(work, "mAttackID", h.mAttackID);
				h.mAttackBone	= (PLATTACK_COLL_NO)GetEnum(work, "mAttackBone", typeof(PLATTACK_COLL_NO), (int)h.mAttackBone);
				h.mAttackRadius	= GetFloat(work, "mAttackRadius", h.mAttackRadius);
				List<object> ofs = null;
				object o;
				if (work.TryGetValue("mAttackOffset", out o)) {
					ofs = o as List<object>;
				}
				if (ofs != null && ofs.Count >= 3) {
					h.mAttackOffset = new Vector3(ToFloat(ofs[0]), ToFloat(ofs[1]), ToFloat(ofs[2]));
				}
			}
			hit[cnt] = h;
		}
		return hit;
	}

	private static float ToFloat(object o) {
		return Convert.ToSingle(o, CultureInfo.InvariantCulture);
	}

	private static float GetFloat(Dictionary<string,object> work, string key, float def) {
		object o;
		if (!work.TryGetValue(key, out o) || o == null) {
			return def;
		}
		return ToFloat(o);
	}

	private static int GetInt(Dictionary<string,object> work, string key, int def) {
		object o;
		if (!work.TryGetValue(key, out o) || o == null) {
			return def;
		}
		return Convert.ToInt32(o, CultureInfo.InvariantCulture);
	}

	// 列挙型はメンバー名か数値
	private static int GetEnum(Dictionary<string,object> work, string key, Type type, int def) {
		object o;
		if (!work.TryGetValue(key, out o) || o == null) {
			return def;
		}
		string s = o as string;
		if (s != null) {
			return (int)Enum.Parse(type, s);
		}
		return Convert.ToInt32(o, CultureInfo.InvariantCulture);
	}
}
