/*
 * Shows and hides a player character's weapon attachments according to request values that other
 * code writes into mRequest. InitWeapon must run first: it stores the owning Player, finds up to
 * eight child transforms by hierarchy path into mWeaponNode for the character type, sets their
 * starting visibility, and for some types takes an effect from the player's effect table. Each
 * MoveWeapon call then reads mRequest and toggles those slots. For six types it runs a small state
 * machine in mStatus[0] that slides the effect toward or away from the weapon node before swapping
 * visibility. ExitWeapon destroys the effect and the separate weapon model.
 */
using UnityEngine;

public class Weapon {
	// ウエポンを持つ主な
	private Player		mParent;

	// 持っている武器のエフェクト
	private PlayEffectScript	mWeaponEff;

	// 持っている武器のモデル
	public GameObject			mWeaponMdl;

	// 持っている武器モデルのアニメ
	private Animation			mWeaponAnimation;

	//バングルの表示制御
	private int					mTimer;

	//表示のフレームレートをPLAYERとあわせる為アニメ面倒見てもらう
	public int[] mRequest = new int[8];
	/// <summary>
	/// Per-slot state that MoveWeapon keeps next to mRequest. The staged types use only index 0, as
	/// a state number from 0 to 6. The generic loop copies every mRequest value here after each
	/// call.
	/// </summary>
	private int[] mStatus = new int[8];
	/// <summary>
	/// Eight attachment slots filled by InitWeapon; which index means what depends on the character
	/// type. Slots a type does not use stay null. Only the generic loop in MoveWeapon checks for
	/// null; every other branch assumes the slots it touches were filled.
	/// </summary>
	private Transform[] mWeaponNode = new Transform[8];

	/// <summary>
	/// Indexed by player type number, with 51 entries covering 0 to 50. Only entries 19 and 20 are
	/// true, and those are the two types whose branches in InitWeapon and MoveWeapon use
	/// mWeaponMdl.
	/// </summary>
	static bool[] sWeaponMdlEnable = {	false,	//PL0000
										false,	//PL0001
										false,	//PL0002
										false,	//PL0003
										false,	//PL0004
										false,	//PL0005
										false,	//PL0006
										false,	//PL0007
										false,	//PL0008
										false,	//PL0009
										false,	//PL0010
		                                false,  //PL0011
		                                false,  //PL0012
		                                false,  //PL0013
		                                false,  //PL0014
		                                false,  //PL0015
		                                false,  //PL0016
		                                false,  //PL0017
		                                false,  //PL0018
		                                true,   //PL0019
		                                true,   //PL0020
		                                false,  //PL0021
		                                false,  //PL0022
		                                false,  //PL0023
		                                false,  //PL0024
										false,	//PL0025
										false,	//PL0026
										false,	//PL0027
										false,	//PL0028
		                                false,  //PL0029
		                                false,  //PL0030
		                                false,  //PL0031
		                                false,  //PL0032
		                                false,  //PL0033
		                                false,  //PL0034
		                                false,  //PL0035
		                                false,  //PL0036
		                                false,  //PL0037
										false,	//PL0038
										false,	//PL0039
										false,	//PL0040
										false, 	//PL0041
										false, 	//PL0042
										false, 	//PL0043
										false, 	//PL0044
										false, 	//PL0045
										false, 	//PL0046
										false, 	//PL0047
										false, 	//PL0048
										false,	//PL0049
										false	//PL0050
	};

	// 武器モデルを持つキャラかどうか
	public static bool IsWeaponModel(int pl_type) {
		// No range check is done, so pl_type outside 0 to 50 throws IndexOutOfRangeException.
		return sWeaponMdlEnable[pl_type];
	}
	
	// ウエポンを初期化
	public void InitWeapon(Player parent) {
		// Every node lookup below goes through mParent.transform, so the parent must be set before
		// the switch runs.
		mParent = parent;
		mWeaponEff = null;
		mTimer = 0;

		// Clears all eight slots so that a Weapon initialised again keeps no nodes, requests or
		// states from a previous character.
		for (int i = 0; i < 8; i++) {
			mRequest[i] = 0;
			mStatus[i] = 0;
			mWeaponNode[i] = null;
		}

		// キャラクター選択時に生成される武器は全てここで制御する
		switch (mParent.mPlType) {
		case Player.PLAYER_TYPE.PL0000:	// ユウマ
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			// The effect starts hidden; only the staged branch of MoveWeapon shows it and
			// positions it.
			mWeaponEff = mParent.CallEffectFromTable(27);	// 光玉
			mWeaponEff.gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0001:	// アヤメ
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponEff = mParent.CallEffectFromTable(27);	// 光玉
			mWeaponEff.gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0002:	// シヅエ
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			// Same setup as the cases around it, but with effect table entry 33 instead of 27.
			mWeaponEff = mParent.CallEffectFromTable(33);	// 光玉
			mWeaponEff.gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0038:	// ノリコ
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponEff = mParent.CallEffectFromTable(27);	// 光玉
			mWeaponEff.gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0003:	// マユミ
		case Player.PLAYER_TYPE.PL0004:	// シオリ
		case Player.PLAYER_TYPE.PL0030:	// シズカ
		case Player.PLAYER_TYPE.PL0031:	// ロムレア
		case Player.PLAYER_TYPE.PL0032:	// マナ
		case Player.PLAYER_TYPE.PL0033:	// ミッチェル
		case Player.PLAYER_TYPE.PL0034:	// ノゾミ
		case Player.PLAYER_TYPE.PL0035:	// サクラコ
		case Player.PLAYER_TYPE.PL0036:	// キリコ
			// Only slot 0 is filled. MoveWeapon's generic loop then shows it exactly while
			// mRequest[0] is non-zero.
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0005:	// ミユキ
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			// The belt goes into slot 1. MoveWeapon's branch for this type handles only slot 0, so
			// after this line the belt keeps the hidden state set here.
			mWeaponNode[1] = get_belt();
			mWeaponNode[1].gameObject.SetActive(false);
			mWeaponEff = mParent.CallEffectFromTable(27);	// 光玉
			mWeaponEff.gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0028:	// サキ
			// MoveWeapon handles this type in the generic loop, so slot 0 follows mRequest[0] and
			// the belt in slot 1 follows mRequest[1].
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponNode[1] = get_belt();
			mWeaponNode[1].gameObject.SetActive(false);
			mWeaponEff = mParent.CallEffectFromTable(27);	// 光玉
			mWeaponEff.gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0006:	// ミズキ
		case Player.PLAYER_TYPE.PL0007:	// ユカリ
			// The r0 path ends at the arm2 bone instead of the hand. MoveWeapon swaps slot 0
			// against slot 1 on mRequest[0], and leaves slot 2 as set here.
			mWeaponNode[0] = get_weapon_r0();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponNode[1] = get_arm_r();
			mWeaponNode[1].gameObject.SetActive(true);
			mWeaponNode[2] = get_arm_l();
			mWeaponNode[2].gameObject.SetActive(true);
			break;
		case Player.PLAYER_TYPE.PL0009:	// サクラ
			// Uses effect entry 32. MoveWeapon runs a separate copy of the staged sequence for
			// this type, with its own vertical rule.
			mWeaponNode[0] = get_weapon_r0();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponEff = mParent.CallEffectFromTable(32);	// 光玉
			mWeaponEff.gameObject.SetActive(false);
			break;
		// These types have no slots, and MoveWeapon does nothing for them either.
		case Player.PLAYER_TYPE.PL0011:	// ジャイロ(ステージ専用ボス)
		case Player.PLAYER_TYPE.PL0014:	// マキナ
			break;
		case Player.PLAYER_TYPE.PL0012:	// FCミユキ
			// Shown from the start. MoveWeapon has an empty case for this type and for the next
			// one, so their nodes stay visible.
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(true);
			break;
		case Player.PLAYER_TYPE.PL0013:	// ARTループ
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(true);
			mWeaponNode[1] = get_weapon_l();
			mWeaponNode[1].gameObject.SetActive(true);
			break;
		case Player.PLAYER_TYPE.PL0015:	// ギロロ
			// Slot layout that MoveWeapon relies on: 0 is the weapon, found as a direct child of
			// the root; 1 is the resting wing; 2 and 3 are the two alternating wing nodes under
			// spine3; 4 is the body.
			mWeaponNode[0] = get_weapon_l_root();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponNode[1] = get_wing0();
			mWeaponNode[1].gameObject.SetActive(true);
			mWeaponNode[2] = get_wings1();
			mWeaponNode[2].gameObject.SetActive(false);
			mWeaponNode[3] = get_wings2();
			mWeaponNode[3].gameObject.SetActive(false);
			mWeaponNode[4] = get_body();
			mWeaponNode[4].gameObject.SetActive(true);
			break;
		case Player.PLAYER_TYPE.PL0016:	// ヴェレア
			// Slots 1 and 2 hold the resting wing pair, shown here, and slots 3 and 4 hold the
			// other pair, hidden. MoveWeapon swaps the pairs on mRequest[1].
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponNode[1] = get_wing_l0();
			mWeaponNode[1].gameObject.SetActive(true);
			mWeaponNode[2] = get_wing_r0();
			mWeaponNode[2].gameObject.SetActive(true);
			mWeaponNode[3] = get_wing_l1();
			mWeaponNode[3].gameObject.SetActive(false);
			mWeaponNode[4] = get_wing_r1();
			mWeaponNode[4].gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0017:	// ウバイド
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponNode[1] = get_arm_r();
			mWeaponNode[1].gameObject.SetActive(true);
			mWeaponNode[2] = get_arm_l();
			mWeaponNode[2].gameObject.SetActive(true);
			break;
		case Player.PLAYER_TYPE.PL0018:	// マスラオ
			// Fills all eight slots: weapons in 0 and 1, arms in 2 and 3, and four extra
			// right-side nodes in 4 to 7, each chosen by one value of mRequest[1].
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponNode[1] = get_weapon_l();
			mWeaponNode[1].gameObject.SetActive(false);
			mWeaponNode[2] = get_arm_r();
			mWeaponNode[2].gameObject.SetActive(true);
			mWeaponNode[3] = get_arm_l();
			mWeaponNode[3].gameObject.SetActive(true);
			mWeaponNode[4] = get_weapon_r1();
			mWeaponNode[4].gameObject.SetActive(false);
			mWeaponNode[5] = get_weapon_r2();
			mWeaponNode[5].gameObject.SetActive(false);
			mWeaponNode[6] = get_weapon_r3();
			mWeaponNode[6].gameObject.SetActive(false);
			mWeaponNode[7] = get_weapon_r4();
			mWeaponNode[7].gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0019:	// ヘルズ
			// Slots 0 and 1 stay null. Slot 3 is used only when mWeaponMdl was assigned before
			// InitWeapon. The model is then reparented under the left arm2 bone, at zero offset,
			// with a -90 degree turn about Y, and hidden until requested.
			mWeaponNode[2] = get_arm_l();
			mWeaponNode[2].gameObject.SetActive(true);
			if (mWeaponMdl != null) {
				mWeaponNode[3] = mWeaponMdl.transform;
				mWeaponNode[3].gameObject.SetActive(false);
				mWeaponNode[3].parent = get_arm2_l();
				mWeaponNode[3].localPosition = Vector3.zero;
				mWeaponNode[3].localRotation = Quaternion.Euler(new Vector3(0.0f, -90.0f, 0.0f));
				mWeaponNode[3].localScale = Vector3.one;
				// Cached so that MoveWeapon can sample clips on the model by name.
				mWeaponAnimation = mWeaponMdl.GetComponent<Animation>();
			}
			break;
		case Player.PLAYER_TYPE.PL0020:	// スピカ
			// The separate model goes into slot 0 under the right hand bone and starts visible.
			// Slot 1, the body, is filled whether or not the model exists.
			if (mWeaponMdl != null) {
				mWeaponNode[0] = mWeaponMdl.transform;
				mWeaponNode[0].gameObject.SetActive(true);
				mWeaponNode[0].parent = get_hand_r();
				mWeaponNode[0].localPosition = Vector3.zero;
				mWeaponNode[0].localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
				mWeaponNode[0].localScale = Vector3.one;
				mWeaponAnimation = mWeaponMdl.GetComponent<Animation>();
			}
			mWeaponNode[1] = get_body();
			mWeaponNode[1].gameObject.SetActive(true);
			break;
		case Player.PLAYER_TYPE.PL0021:	// リゼ
			// All three start hidden. MoveWeapon then shows either the two waist weapons or the
			// body, depending on mRequest[0].
			mWeaponNode[0] = get_weapon0_waist();
			mWeaponNode[0].gameObject.SetActive(false);
			mWeaponNode[1] = get_weapon1_waist();
			mWeaponNode[1].gameObject.SetActive(false);
			mWeaponNode[2] = get_body();
			mWeaponNode[2].gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0022:	// フウ
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			break;
		case Player.PLAYER_TYPE.PL0023:	// ルドミラ
			mWeaponNode[0] = get_weapon_r();
			mWeaponNode[0].gameObject.SetActive(false);
			// Slot 1 starts shown, and MoveWeapon hides it while mRequest[1] is non-zero.
			mWeaponNode[1] = get_far();
			mWeaponNode[1].gameObject.SetActive(true);
			break;
		case Player.PLAYER_TYPE.PL0024:	// アマラ
			// Slot 0 starts shown and slot 1 hidden; MoveWeapon swaps them on request or while
			// hovering.
			mWeaponNode[0] = get_wing0();
			mWeaponNode[0].gameObject.SetActive(true);
			mWeaponNode[1] = get_wing1();
			mWeaponNode[1].gameObject.SetActive(false);
			break;
		// No slots or effect are set for these types, and MoveWeapon's matching case is empty.
		case Player.PLAYER_TYPE.PL0008:	// カナメ
		case Player.PLAYER_TYPE.PL0010:	// アリス
		case Player.PLAYER_TYPE.PL0025:	// ムサシ
		case Player.PLAYER_TYPE.PL0026:	// リコリス
		case Player.PLAYER_TYPE.PL0027:	// ハレ
		case Player.PLAYER_TYPE.PL0029:	// ゲンマ
		case Player.PLAYER_TYPE.PL0037:	// アミ
		case Player.PLAYER_TYPE.PL0039:	// シノブ
		case Player.PLAYER_TYPE.PL0040:	// ツヴォルフ
		case Player.PLAYER_TYPE.PL0041:	// ツヴォルフ・P
		case Player.PLAYER_TYPE.PL0042:	// SWツヴォルフ
		case Player.PLAYER_TYPE.PL0043:	// SWツヴォルフ・H
		case Player.PLAYER_TYPE.PL0044:	// HKミカ
		case Player.PLAYER_TYPE.PL0045:	// HKミカ・M
		case Player.PLAYER_TYPE.PL0046:	// HKミカ・E
		case Player.PLAYER_TYPE.PL0047:	// ブレイドツヴォルフ
		case Player.PLAYER_TYPE.PL0048:	// ブレイドツヴォルフ・P
		case Player.PLAYER_TYPE.PL0049:	// ムサシ (魂組)
		case Player.PLAYER_TYPE.PL0050:	// メズール
			break;
		}
	}

	//################################################################################
	private Transform get_body(){
		// A single name passed to Transform.Find matches only a direct child of the player root.
		return mParent.transform.Find("Body");
	}
	
	private Transform get_weapon_l() {
		// A slash-separated path makes Transform.Find walk that exact bone chain below the root.
		// Any renamed bone makes it return null.
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_L/Skl_arm1_L/Skl_arm2_L/Skl_hand_L/ACL_wepon0");
	}
	
	private Transform get_weapon_r() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_R/Skl_arm1_R/Skl_arm2_R/Skl_hand_R/ACR_wepon0");
	}

	private Transform get_weapon_l0() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_L/Skl_arm1_L/Skl_arm2_L/ACL_wepon0");
	}

	private Transform get_weapon_r0() {
		// The attach point sits directly under the arm2 bone, not under the hand as in
		// get_weapon_r. The bone-level cases in InitWeapon rely on that.
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_R/Skl_arm1_R/Skl_arm2_R/ACR_wepon0");
	}

	private Transform get_weapon_r1() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_R/Skl_arm1_R/Skl_arm2_R/ACR_wepon1");
	}

	private Transform get_weapon_r2() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_R/Skl_arm1_R/Skl_arm2_R/ACR_wepon2");
	}
	
	private Transform get_weapon_r3() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_R/Skl_arm1_R/Skl_arm2_R/ACR_wepon3");
	}
	
	private Transform get_weapon_r4() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_R/Skl_arm1_R/Skl_arm2_R/ACR_wepon4");
	}
	
	private Transform get_weapon_t() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_neck/Skl_head/AC_wepon0");
	}

	private Transform get_weapon_l_root() {
		// A direct child of the root, unlike the ACL_wepon0 that get_weapon_l finds under the left
		// hand bone.
		return mParent.transform.Find("ACL_wepon0");
	}

	private Transform get_weapon0_waist() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/AC_Wepon0");
	}
	
	private Transform get_weapon1_waist() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/AC_Wepon1");
	}

	private Transform get_arm_l() {
		return mParent.transform.Find("ACL_arm0");
	}

	private Transform get_arm_r() {
		return mParent.transform.Find("ACR_arm0");
	}

	private Transform get_arm2_l() {
		// Returns the bone itself, not an attach point. InitWeapon uses it as the new parent of
		// the separate weapon model.
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_L/Skl_arm1_L/Skl_arm2_L");
	}

	private Transform get_hand_r() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Skl_shoulder_R/Skl_arm1_R/Skl_arm2_R/Skl_hand_R");
	}

	private Transform get_belt() {
		return mParent.transform.Find("Belt");
	}

	private Transform get_tongue() {
		return mParent.transform.Find("Tongue");
	}

	private Transform get_wing0() {
		return mParent.transform.Find("Wing0");
	}
	
	private Transform get_wing1() {
		return mParent.transform.Find("Wing1");
	}

	private Transform get_wings1() {
		// A Wing1 found under spine3. It is a different node from the direct child that get_wing1
		// returns under the same name.
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Wing1");
	}

	private Transform get_wings2() {
		return mParent.transform.Find("Skl_U005_00/Skl_waist/Skl_spine1/Skl_spine2/Skl_spine3/Wing2");
	}

	private Transform get_wing_l0() {
		return mParent.transform.Find("Wing_L0");
	}

	private Transform get_wing_r0() {
		return mParent.transform.Find("Wing_R0");
	}

	private Transform get_wing_l1() {
		return mParent.transform.Find("Wing_L1");
	}

	private Transform get_wing_r1() {
		return mParent.transform.Find("Wing_R1");
	}

	private Transform get_far() {
		return mParent.transform.Find("Far");
	}
	//################################################################################

	// ウエポンを終了
	public void ExitWeapon() {
		// 持っている武器のエフェクトを破棄
		if (mWeaponEff != null) {
			// GameObject.Destroy removes the object at the end of the frame. Setting the field to
			// null also makes a second ExitWeapon call skip it. Nodes in mWeaponNode are not
			// destroyed here, because they are part of the player's own hierarchy.
			GameObject.Destroy(mWeaponEff.gameObject);
			mWeaponEff = null;
		}

		// 持っている武器のモデルを破棄
		if (mWeaponMdl != null) {
			// For the two model types this object was reparented under a player bone by
			// InitWeapon. It is destroyed explicitly here, next to the effect.
			GameObject.Destroy(mWeaponMdl);
			mWeaponMdl = null;
		}
	}

	// ウエポンを移動
	public void MoveWeapon() {
		// Each call applies the current mRequest values once, and the staged branches advance by
		// at most one state per call.
		switch (mParent.mPlType) {
		case Player.PLAYER_TYPE.PL0003:	// マユミ
		case Player.PLAYER_TYPE.PL0004:	// シオリ
		case Player.PLAYER_TYPE.PL0028:	// サキ
		case Player.PLAYER_TYPE.PL0030:	// シズカ
		case Player.PLAYER_TYPE.PL0031:	// ロムレア
		case Player.PLAYER_TYPE.PL0032:	// マナ
		case Player.PLAYER_TYPE.PL0033:	// ミッチェル
		case Player.PLAYER_TYPE.PL0034:	// ノゾミ
		case Player.PLAYER_TYPE.PL0035:	// サクラコ
		case Player.PLAYER_TYPE.PL0036:	// キリコ
			// Generic loop: a slot is active exactly while its request is non-zero, and null slots
			// are skipped. mStatus is overwritten with the request even for null slots.
			for (int i = 0; i < 8; i++) {
				if (mWeaponNode[i] != null) {
					if (mRequest[i] != 0) {
						mWeaponNode[i].gameObject.SetActive(true);
					} else {
						mWeaponNode[i].gameObject.SetActive(false);
					}
				}
				mStatus[i] = mRequest[i];
			}
			break;
		case Player.PLAYER_TYPE.PL0000:	// ユウマ
		case Player.PLAYER_TYPE.PL0001:	// アヤメ
		case Player.PLAYER_TYPE.PL0002:	// シヅエ
		case Player.PLAYER_TYPE.PL0005:	// ミユキ
		case Player.PLAYER_TYPE.PL0038:	// ノリコ
			// Staged sequence held in mStatus[0]. State 0 is hidden. A request of 1 shows the
			// effect some way off the node, states 1 and 2 pull it in, and state 3 shows the
			// weapon. A request of 0 in state 3 sends the effect back out through states 4 to 6.
			// The node position v is read fresh on every call, so the effect follows a moving
			// node.
			Vector3 v = mWeaponNode[0].transform.position;
			// Both offsets scale with these two values from GameManager.soCamera, so the effect's
			// starting distance depends on the camera rather than being fixed.
			float _x = GameManager.soCamera.GetLimitX();
			float _u = GameManager.soCamera.GetLimitU();
			switch (mStatus[0]) {
			case 0:
				// Only exactly 1 starts the sequence, and only here is sound 8 played. A value
				// such as 2 matches neither branch, so state 0 stays put.
				if (mRequest[0] == 1) {
					mStatus[0] = 1;
					mParent.CallSound(8);
					mWeaponEff.gameObject.SetActive(true);
					// When mDir is 0 the effect starts at negative x, otherwise at positive x, and
					// its rotation is mirrored to match. For example, with _x 10, _u 5 and node x
					// 3, mDir 0 gives x -1 and a y 2 higher.
					if (mParent.mDir == 0) {
						v.x = -_x * 0.4f + v.x;
						v.y = _u * 0.4f + v.y;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, 90.0f, -30.0f);
					} else {
						v.x = _x * 0.4f + v.x;
						v.y = _u * 0.4f + v.y;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, -90.0f, 30.0f);
					}
					mWeaponEff.transform.position = v;
				} else if (mRequest[0] == -1) {
					// A request of -1 skips the effect and shows the weapon at once. The request
					// is rewritten to 1 so that the next call stays in state 3 showing it.
					mStatus[0] = 3;
					mRequest[0] = 1;
					mWeaponNode[0].gameObject.SetActive(true);
					mWeaponEff.gameObject.SetActive(false);
				}
				break;
			case 1:
				if (mRequest[0] == 0) {
					mStatus[0] = 0;
					mWeaponEff.gameObject.SetActive(false);
				} else {
					mStatus[0] = 2;
					// The effect keeps 30 percent of its offset from the node. An offset of -4
					// becomes -1.2 here and then -0.36 in state 2.
					v = (mWeaponEff.transform.position - v) * 0.3f + v;
					mWeaponEff.transform.position = v;
				}
				break;
			case 2:
				if (mRequest[0] == 0) {
					mStatus[0] = 0;
					mWeaponEff.gameObject.SetActive(false);
				} else {
					mStatus[0] = 3;
					v = (mWeaponEff.transform.position - v) * 0.3f + v;
					mWeaponEff.transform.position = v;
				}
				break;
			case 3:
				if (mRequest[0] == 0) {
					mStatus[0] = 4;
					mWeaponNode[0].gameObject.SetActive(false);
					mWeaponEff.gameObject.SetActive(true);
					if (mParent.mDir == 0) {
						v.x = -_x * 0.2f + v.x;
						v.y = _u * 0.2f + v.y;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, -90.0f, 30.0f);
					} else {
						v.x = _x * 0.2f + v.x;
						v.y = _u * 0.2f + v.y;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, 90.0f, -30.0f);
					}
					mWeaponEff.transform.position = v;
				} else if (mRequest[0] == -1) {
					// A request of -1 in state 3 hides everything at once. The request is reset to
					// 0 so that state 0 stays idle afterwards.
					mStatus[0] = 0;
					mRequest[0] = 0;
					mWeaponNode[0].gameObject.SetActive(false);
					mWeaponEff.gameObject.SetActive(false);
				} else {
					// Any other non-zero request keeps the weapon shown and the effect hidden on
					// every call.
					mWeaponNode[0].gameObject.SetActive(true);
					mWeaponEff.gameObject.SetActive(false);
				}
				break;
			case 4:
				if (mRequest[0] != 0) {
					mStatus[0] = 3;
					mWeaponNode[0].gameObject.SetActive(true);
					mWeaponEff.gameObject.SetActive(false);
				} else {
					mStatus[0] = 5;
					mWeaponEff.gameObject.SetActive(true);
					// Scaling by 1.5 pushes the effect outward again. A starting offset of -2 from
					// the 0.2 placement becomes -3, then -4.5 in state 6.
					v = (mWeaponEff.transform.position - v) * 1.5f + v;
					mWeaponEff.transform.position = v;
				}
				break;
			case 5:
				if (mRequest[0] != 0) {
					// If the weapon is requested again while leaving, the effect jumps to a 0.28
					// offset and resumes the approach from state 2. From state 6 it restarts at
					// 0.4 in state 1.
					mStatus[0] = 2;
					if (mParent.mDir == 0) {
						v.x = -_x * 0.28f + v.x;
						v.y = _u * 0.28f + v.y;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, 90.0f, -30.0f);
					} else {
						v.x = _x * 0.28f + v.x;
						v.y = _u * 0.28f + v.y;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, -90.0f, 30.0f);
					}
					mWeaponEff.transform.position = v;
				} else {
					mStatus[0] = 6;
					mWeaponEff.gameObject.SetActive(true);
					v = (mWeaponEff.transform.position - v) * 1.5f + v;
					mWeaponEff.transform.position = v;
				}
				break;
			case 6:
				if (mRequest[0] != 0) {
					mStatus[0] = 1;
					if (mParent.mDir == 0) {
						v.x = -_x * 0.4f + v.x;
						v.y = _u * 0.4f + v.y;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, 90.0f, -30.0f);
					} else {
						v.x = _x * 0.4f + v.x;
						v.y = _u * 0.4f + v.y;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, -90.0f, 30.0f);
					}
					mWeaponEff.transform.position = v;
				} else {
					mStatus[0] = 0;
					mWeaponEff.gameObject.SetActive(false);
				}
				break;
			}
			break;
		case Player.PLAYER_TYPE.PL0009:	// サクラ
			// Same states as the branch above, without the sound and without the tilt. The y
			// position moves a fraction toward the GetLimitD value instead of adding an offset.
			// For example, node y 2 and limit 12 give 2 + (12 - 2) * 0.4 = 6.
			Vector3 vv = mWeaponNode[0].transform.position;
			float __x = GameManager.soCamera.GetLimitX();
			float __d = GameManager.soCamera.GetLimitD();
			switch (mStatus[0]) {
			case 0:
				if (mRequest[0] == 1) {
					mStatus[0] = 1;
					mWeaponEff.gameObject.SetActive(true);
					if (mParent.mDir == 0) {
						vv.x = -__x * 0.4f + vv.x;
						vv.y = vv.y + (__d - vv.y) * 0.4f;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
					} else {
						vv.x = __x * 0.4f + vv.x;
						vv.y = vv.y + (__d - vv.y) * 0.4f;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, -90.0f, 0.0f);
					}
					mWeaponEff.transform.position = vv;
				} else if (mRequest[0] == -1) {
					mStatus[0] = 3;
					mRequest[0] = 1;
					mWeaponNode[0].gameObject.SetActive(true);
					mWeaponEff.gameObject.SetActive(false);
				}
				break;
			case 1:
				if (mRequest[0] == 0) {
					mStatus[0] = 0;
					mWeaponEff.gameObject.SetActive(false);
				} else {
					mStatus[0] = 2;
					vv = (mWeaponEff.transform.position - vv) * 0.3f + vv;
					mWeaponEff.transform.position = vv;
				}
				break;
			case 2:
				if (mRequest[0] == 0) {
					mStatus[0] = 0;
					mWeaponEff.gameObject.SetActive(false);
				} else {
					mStatus[0] = 3;
					vv = (mWeaponEff.transform.position - vv) * 0.3f + vv;
					mWeaponEff.transform.position = vv;
				}
				break;
			case 3:
				if (mRequest[0] == 0) {
					mStatus[0] = 4;
					mWeaponNode[0].gameObject.SetActive(false);
					mWeaponEff.gameObject.SetActive(true);
					if (mParent.mDir == 0) {
						vv.x = -__x * 0.2f + vv.x;
						vv.y = vv.y + (__d - vv.y) * 0.2f;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, -90.0f, 0.0f);
					} else {
						vv.x = __x * 0.2f + vv.x;
						vv.y = vv.y + (__d - vv.y) * 0.2f;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
					}
					mWeaponEff.transform.position = vv;
				} else if (mRequest[0] == -1) {
					mStatus[0] = 0;
					mRequest[0] = 0;
					mWeaponNode[0].gameObject.SetActive(false);
					mWeaponEff.gameObject.SetActive(false);
				} else {
					mWeaponNode[0].gameObject.SetActive(true);
					mWeaponEff.gameObject.SetActive(false);
				}
				break;
			case 4:
				if (mRequest[0] != 0) {
					mStatus[0] = 3;
					mWeaponNode[0].gameObject.SetActive(true);
					mWeaponEff.gameObject.SetActive(false);
				} else {
					mStatus[0] = 5;
					mWeaponEff.gameObject.SetActive(true);
					vv = (mWeaponEff.transform.position - vv) * 1.5f + vv;
					mWeaponEff.transform.position = vv;
				}
				break;
			case 5:
				if (mRequest[0] != 0) {
					mStatus[0] = 2;
					if (mParent.mDir == 0) {
						vv.x = -__x * 0.28f + vv.x;
						vv.y = vv.y + (__d - vv.y) * 0.28f;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
					} else {
						vv.x = __x * 0.28f + vv.x;
						vv.y = vv.y + (__d - vv.y) * 0.28f;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, -90.0f, 0.0f);
					}
					mWeaponEff.transform.position = vv;
				} else {
					mStatus[0] = 6;
					mWeaponEff.gameObject.SetActive(true);
					vv = (mWeaponEff.transform.position - vv) * 1.5f + vv;
					mWeaponEff.transform.position = vv;
				}
				break;
			case 6:
				if (mRequest[0] != 0) {
					mStatus[0] = 1;
					if (mParent.mDir == 0) {
						vv.x = -__x * 0.4f + vv.x;
						vv.y = vv.y + (__d - vv.y) * 0.4f;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
					} else {
						vv.x = __x * 0.4f + vv.x;
						vv.y = vv.y + (__d - vv.y) * 0.4f;
						mWeaponEff.transform.eulerAngles = new Vector3(0.0f, -90.0f, 0.0f);
					}
					mWeaponEff.transform.position = vv;
				} else {
					mStatus[0] = 0;
					mWeaponEff.gameObject.SetActive(false);
				}
				break;
			}
			break;
		case Player.PLAYER_TYPE.PL0011:	// ジャイロ(ステージ専用ボス)
		case Player.PLAYER_TYPE.PL0012:	// FCミユキ
		case Player.PLAYER_TYPE.PL0013:	// ARTループ
		case Player.PLAYER_TYPE.PL0014:	// マキナ
			break;
		case Player.PLAYER_TYPE.PL0006:	// ミズキ
		case Player.PLAYER_TYPE.PL0007:	// ユカリ
			// Slot 0 and slot 1 swap on mRequest[0]. Slot 2, shown by InitWeapon, is not changed
			// here.
			if (mRequest[0] != 0) {
				mWeaponNode[0].gameObject.SetActive(true);
				mWeaponNode[1].gameObject.SetActive(false);
			} else {
				mWeaponNode[0].gameObject.SetActive(false);
				mWeaponNode[1].gameObject.SetActive(true);
			}
			break;
		case Player.PLAYER_TYPE.PL0015:	// ギロロ
			// While mRequest[0] is set, only the weapon is visible. Otherwise the body shows, and
			// mRequest[1] chooses between the resting wing and the flicker pair.
			if (mRequest[0] != 0) {
				mWeaponNode[0].gameObject.SetActive(true);
				mWeaponNode[1].gameObject.SetActive(false);
				mWeaponNode[2].gameObject.SetActive(false);
				mWeaponNode[3].gameObject.SetActive(false);
				mWeaponNode[4].gameObject.SetActive(false);
			} else {
				mWeaponNode[0].gameObject.SetActive(false);
				mWeaponNode[4].gameObject.SetActive(true);
				if (mRequest[1] != 0) {
					// mTimer alternates the pair on each call: 1 shows slot 2, 2 shows slot 3, and
					// so on. Because it is reset to 0 when mRequest[1] clears, each flicker begins
					// with slot 2.
					mTimer++;
					mWeaponNode[1].gameObject.SetActive(false);
					if ((mTimer & 1) == 1) {
						mWeaponNode[2].gameObject.SetActive(true);
						mWeaponNode[3].gameObject.SetActive(false);
					} else {
						mWeaponNode[2].gameObject.SetActive(false);
						mWeaponNode[3].gameObject.SetActive(true);
					}
				} else {
					mTimer = 0;
					mWeaponNode[1].gameObject.SetActive(true);
					mWeaponNode[2].gameObject.SetActive(false);
					mWeaponNode[3].gameObject.SetActive(false);
				}
			}
			break;
		case Player.PLAYER_TYPE.PL0016:	// ヴェレア
			if (mRequest[0] != 0) {
				mWeaponNode[0].gameObject.SetActive(true);
			} else {
				mWeaponNode[0].gameObject.SetActive(false);
			}
			// Swaps the resting wing pair in slots 1 and 2 for the other pair in 3 and 4. This is
			// independent of the weapon in slot 0.
			if (mRequest[1] != 0) {
				mWeaponNode[1].gameObject.SetActive(false);
				mWeaponNode[2].gameObject.SetActive(false);
				mWeaponNode[3].gameObject.SetActive(true);
				mWeaponNode[4].gameObject.SetActive(true);
			} else {
				mTimer = 0;
				mWeaponNode[1].gameObject.SetActive(true);
				mWeaponNode[2].gameObject.SetActive(true);
				mWeaponNode[3].gameObject.SetActive(false);
				mWeaponNode[4].gameObject.SetActive(false);
			}
			break;
		case Player.PLAYER_TYPE.PL0017:	// ウバイド
			if (mRequest[0] != 0) {
				mWeaponNode[0].gameObject.SetActive(true);
			} else {
				mWeaponNode[0].gameObject.SetActive(false);
			}
			// The arms use the opposite sense from slot 0: a non-zero request hides them.
			if (mRequest[1] != 0) {
				mWeaponNode[1].gameObject.SetActive(false);
			} else {
				mWeaponNode[1].gameObject.SetActive(true);
			}
			if (mRequest[2] != 0) {
				mWeaponNode[2].gameObject.SetActive(false);
			} else {
				mWeaponNode[2].gameObject.SetActive(true);
			}
			break;
		case Player.PLAYER_TYPE.PL0018:	// マスラオ
			if (mRequest[0] != 0) {
				mWeaponNode[0].gameObject.SetActive(true);
				mWeaponNode[1].gameObject.SetActive(true);
				mWeaponNode[2].gameObject.SetActive(false);
				mWeaponNode[3].gameObject.SetActive(false);
			} else {
				mWeaponNode[0].gameObject.SetActive(false);
				mWeaponNode[1].gameObject.SetActive(false);
				mWeaponNode[2].gameObject.SetActive(true);
				mWeaponNode[3].gameObject.SetActive(true);
			}
			// A value of 1 to 4 shows slot 3 plus that value, so 2 shows slot 5. Only a value
			// outside that range hides the four slots, so moving straight from one value to
			// another leaves the earlier slot shown.
			if (mRequest[1] >= 1 && mRequest[1] <= 4) {
				mWeaponNode[4 + (mRequest[1] - 1)].gameObject.SetActive(true);
			} else {
				mWeaponNode[4].gameObject.SetActive(false);
				mWeaponNode[5].gameObject.SetActive(false);
				mWeaponNode[6].gameObject.SetActive(false);
				mWeaponNode[7].gameObject.SetActive(false);
			}
			break;
		case Player.PLAYER_TYPE.PL0019:	// ヘルズ
			// Without the separate model nothing in this branch runs, so the arm in slot 2 keeps
			// whatever state it last had.
			if (mWeaponMdl != null) {
				if (mRequest[0] != 0) {
					mStatus[0] = mRequest[0];
					mWeaponNode[2].gameObject.SetActive(false);
					mWeaponNode[3].gameObject.SetActive(true);
					// Keeps the model's pose in step with the player. The time of the player's
					// current clip is read, the model's clip of the same name plus "_WEP" is
					// sampled once at that time, and then that clip is disabled so that it does
					// not advance on its own. If the player clip is not found the time stays 0,
					// and if the weapon clip is not found the pose is left unchanged.
					string myStatus = mParent.GetAnimNameNow();
					AnimationState myAnim = mParent.mAnimation[myStatus];
					float time = 0.0f;
					if (myAnim != null) {
						time = myAnim.time;
					}
					myStatus += "_WEP";
					AnimationState weaponAnim = mWeaponAnimation[myStatus];
					if (weaponAnim != null) {
						mWeaponAnimation.Stop();
						weaponAnim.enabled = true;
						weaponAnim.time = time;
						weaponAnim.speed = 1.0f;
						weaponAnim.weight = 1.0f;
						weaponAnim.wrapMode = WrapMode.Once;
						mWeaponAnimation.Sample();
						weaponAnim.enabled = false;
					}
				} else {
					mStatus[0] = mRequest[0];
					mWeaponNode[2].gameObject.SetActive(true);
					mWeaponNode[3].gameObject.SetActive(false);
				}
			}
			break;
		case Player.PLAYER_TYPE.PL0020:	// スピカ
			if (mWeaponMdl != null) {
				if (mRequest[0] != 0) {
					mStatus[0] = mRequest[0];
					mWeaponNode[0].gameObject.SetActive(true);
					// Same clip sync as the branch above, applied to the model in slot 0.
					string myStatus = mParent.GetAnimNameNow();
					AnimationState myAnim = mParent.mAnimation[myStatus];
					float time = 0.0f;
					if (myAnim != null) {
						time = myAnim.time;
					}
					myStatus += "_WEP";
					AnimationState weaponAnim = mWeaponAnimation[myStatus];
					if (weaponAnim != null) {
						mWeaponAnimation.Stop();
						weaponAnim.enabled = true;
						weaponAnim.time = time;
						weaponAnim.speed = 1.0f;
						weaponAnim.weight = 1.0f;
						weaponAnim.wrapMode = WrapMode.Once;
						mWeaponAnimation.Sample();
						weaponAnim.enabled = false;
					}
				} else {
					mStatus[0] = mRequest[0];
					mWeaponNode[0].gameObject.SetActive(false);
				}
			}
			// The body in slot 1 is handled outside the model check, so it follows mRequest[1]
			// even when no model was assigned.
			if (mRequest[1] != 0) {
				mWeaponNode[1].gameObject.SetActive(false);
			} else {
				mWeaponNode[1].gameObject.SetActive(true);
			}
			break;
		case Player.PLAYER_TYPE.PL0021:	// リゼ
			// Either the two waist weapons or the body are shown, never both together.
			if (mRequest[0] != 0) {
				mWeaponNode[0].gameObject.SetActive(true);
				mWeaponNode[1].gameObject.SetActive(true);
				mWeaponNode[2].gameObject.SetActive(false);
			} else {
				mWeaponNode[0].gameObject.SetActive(false);
				mWeaponNode[1].gameObject.SetActive(false);
				mWeaponNode[2].gameObject.SetActive(true);
			}
			break;
		case Player.PLAYER_TYPE.PL0022:	// フウ
			if (mRequest[0] != 0) {
				mWeaponNode[0].gameObject.SetActive(true);
			} else {
				mWeaponNode[0].gameObject.SetActive(false);
			}
			break;
		case Player.PLAYER_TYPE.PL0023:	// ルドミラ
			if (mRequest[0] != 0) {
				mWeaponNode[0].gameObject.SetActive(true);
			} else {
				mWeaponNode[0].gameObject.SetActive(false);
			}
			if (mRequest[1] != 0) {
				mWeaponNode[1].gameObject.SetActive(false);
			} else {
				mWeaponNode[1].gameObject.SetActive(true);
			}
			break;
		case Player.PLAYER_TYPE.PL0024:	// アマラ
			// Hovering also shows slot 1 in place of slot 0, even when mRequest[0] is 0.
			if (mRequest[0] != 0 || mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_HOVER) {
				mWeaponNode[0].gameObject.SetActive(false);
				mWeaponNode[1].gameObject.SetActive(true);
			} else {
				mWeaponNode[0].gameObject.SetActive(true);
				mWeaponNode[1].gameObject.SetActive(false);
			}
			break;
		case Player.PLAYER_TYPE.PL0008:	// カナメ
		case Player.PLAYER_TYPE.PL0010:	// アリス
		case Player.PLAYER_TYPE.PL0025:	// ムサシ
		case Player.PLAYER_TYPE.PL0026:	// リコリス
		case Player.PLAYER_TYPE.PL0027:	// ハレ
		case Player.PLAYER_TYPE.PL0029:	// ゲンマ
		case Player.PLAYER_TYPE.PL0037:	// アミ
		case Player.PLAYER_TYPE.PL0039:	// シノブ
		case Player.PLAYER_TYPE.PL0040:	// ツヴォルフ
		case Player.PLAYER_TYPE.PL0041:	// ツヴォルフ・P
		case Player.PLAYER_TYPE.PL0042:	// SWツヴォルフ
		case Player.PLAYER_TYPE.PL0043:	// SWツヴォルフ・H
		case Player.PLAYER_TYPE.PL0044:	// HKミカ
		case Player.PLAYER_TYPE.PL0045:	// HKミカ・M
		case Player.PLAYER_TYPE.PL0046:	// HKミカ・E
		case Player.PLAYER_TYPE.PL0047:	// ブレイドツヴォルフ
		case Player.PLAYER_TYPE.PL0048:	// ブレイドツヴォルフ・P
		case Player.PLAYER_TYPE.PL0049:	// ムサシ (魂組)
		case Player.PLAYER_TYPE.PL0050:	// メズール
			break;
		}
	}
}
