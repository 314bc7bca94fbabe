/// <summary>
/// Static helpers for a Unity game: frame-rate setup, scalar curve interpolation, hierarchy walks,
/// material colour and visibility changes, angle wrapping and 2D direction math, weighted random
/// picks, texture blending, waypoint movement, rope chains, trail sampling, digit sprites, pose
/// baking, time conversion and menu scrolling. The class holds no per-object state, so callers own
/// the working state and pass it by ref. The waypoint helpers work this way with NowPos,
/// NextIdxPos, PointMoveTimer and PrevBasePos: an InitPointMove variant sets them, then the
/// matching PointMove call advances them each frame. GetNextPos feeds PickupOnePer to choose a
/// branch and writes the chosen target back into the point data it was given. Most angles are
/// degrees on the XY plane, taken from Atan2 divided by DEG2RAD, and the fan, reflection, limited
/// rope and limited-matrix helpers rotate vectors about Vector3.forward to measure angles against a
/// reference direction.
/// </summary>
public class EtcUtilScript : UnityEngine.MonoBehaviour
{
	//---------------------------------------------.
	//FPSのセット

	static public void ChangeFPS (int fps)
	{
		UnityEngine.Application.targetFrameRate = fps;
		// Setting captureFramerate makes game time advance by a fixed 1/fps per frame regardless
		// of real elapsed time; for fps 30 every frame counts as about 0.0333 seconds.
		UnityEngine.Time.captureFramerate       = fps;
		// Caps a single frame's delta at the same step as the fixed frame time.
		UnityEngine.Time.maximumDeltaTime       = 1.0f / fps;
	}
	
	//---------------------------------------------.

	static public float HermiteLerp (float SrcVal, float SrcSlope, float DstVal, float DstSlope, float InterPer)
	{
		// Cubic Hermite in basis form: at InterPer 0 the result is SrcVal and at 1 it is DstVal,
		// with SrcSlope and DstSlope the derivatives per unit of InterPer at those ends. With
		// SrcVal 0, DstVal 1 and both slopes 0, InterPer 0.5 gives -0.25 + 0.75 = 0.5 and the
		// curve eases in and out.
		float t = InterPer;
		float p0 = SrcVal;
		float p1 = DstVal;
		float m0 = SrcSlope;
		float m1 = DstSlope;
		
		//(p0 *  2 + p1 * -2 + m0 + m1) * t * t * t +
		// (p0 * -3 + p1 *  3 - m0 * 2 - m1) * t * t +
		// m0 * t +
		// p0;
		
		return (p0 * 2 + p1 * -2 +      m0 +      m1) * (t * t * t) +
				(p0 * -3 + p1 * 3 - m0 * 2 -      m1) * (t * t      ) +
				m0 * t +
				p0;
	}
	
	static public float BezierLerp (float SrcVal, float SrcHandle, float DstVal, float DstHandle, float InterPer)
	{
		// Cubic Bezier with Bernstein weights (1-t)^3, 3(1-t)^2 t, 3(1-t)t^2 and t^3, which sum to
		// 1; the handles pull the curve but it passes only through SrcVal at 0 and DstVal at 1. At
		// 0.5 the weights are 1/8, 3/8, 3/8, 1/8, so SrcVal 0, SrcHandle 0, DstHandle 1, DstVal 1
		// give 0.5.
		float t = InterPer;
		float t2 = 1.0f - t;
		//(1 - t)^3 * P0 + 3 * (1 - t)^2 * t * P1 + 3 * (1 - t) * t^2 * P2  + t^3 * P3;

		float ret = t2 * t2 * t2 * SrcVal +
					3 * (t2 * t2) * t * SrcHandle +
					3 * t2 * t * t * DstHandle +
					t * t * t * DstVal;

		return ret;
	}

	//---------------------------------------------.
	//anim停止
	
	static public void AnimationPause (UnityEngine.Animation anim,bool isPause,float speed = 1.0f)
	{
		// Enumerating an Animation visits each of its AnimationStates; speed 0 freezes playback at
		// the current time, and unpausing sets every state to the given speed rather than
		// restoring earlier per-state speeds.
		foreach (UnityEngine.AnimationState s in anim) {
			s.speed = isPause ? 0.0f : speed;
		}
	}

	//---------------------------------------------.

	/// <summary>
	/// オブジェクト以下のレイヤーを変更します.
	/// </summary>
	/// <param name="obj">オブジェクト</param>
	/// <param name="newLayer">新しいレイヤー名</param>
	static public void SetLayerRecursively (UnityEngine.GameObject obj, string newLayer)
	{
		// obj is set first, then each child through recursion, so the whole subtree, inactive
		// children included, gets the layer; the name is looked up again on every level.
		obj.layer = UnityEngine.LayerMask.NameToLayer (newLayer);
		
		foreach (UnityEngine.Transform child in obj.transform) {
			SetLayerRecursively (child.gameObject, newLayer);
		}
	}
	
	/// <summary>
	/// 回転しているオブジェクトの向きから移動させるベクトルを返す
	/// </summary>
	/// <param name="Go">GameObject</param>
	/// <param name="trans">方向</param>
	/// <returns></returns>
	static public UnityEngine.Vector3 RotTrans (UnityEngine.GameObject Go, UnityEngine.Vector3 trans)
	{
		UnityEngine.Vector3 outV;
		UnityEngine.Matrix4x4 rot = new UnityEngine.Matrix4x4 ();
		// Translation is zero and MultiplyVector ignores translation anyway, so trans is only
		// scaled by localScale and rotated by the world rotation before position is added;
		// localScale leaves out any parent scaling. With a rotation of 90 degrees about Z, scale 1
		// and trans (1,0,0), the result is position plus (0,1,0).
		rot.SetTRS (UnityEngine.Vector3.zero, Go.transform.rotation, Go.transform.localScale);
		outV = rot.MultiplyVector (trans);
		outV += Go.transform.position;

		return outV;
	}
	
	/// <summary>
	/// 回転しているオブジェクトの向きから移動させるベクトルを返す
	/// </summary>
	/// <param name="GoTrans">Transform</param>
	/// <param name="trans">方向</param>
	/// <returns></returns>
	static public UnityEngine.Vector3 RotTrans (UnityEngine.Transform GoTrans, UnityEngine.Vector3 trans)
	{
		UnityEngine.Vector3 outV;
		UnityEngine.Matrix4x4 rot = new UnityEngine.Matrix4x4 ();
		// Same computation as the GameObject overload, read straight from the Transform.
		rot.SetTRS (UnityEngine.Vector3.zero, GoTrans.rotation, GoTrans.localScale);
		outV = rot.MultiplyVector (trans);
		outV += GoTrans.position;
		
		return outV;
	}
	
	/// <summary>
	/// スクリプトオブジェクトが有効か
	/// </summary>
	/// <param name="scr">Sript</param>
	/// <returns>有効な場合true</returns>
	static public bool IsObjEnable (UnityEngine.MonoBehaviour scr)
	{
		return scr.enabled;
	}

	//---------------------------------------------.

	/// <summary>
	/// 対象GameObjectから一番上の親を取得する
	/// </summary>
	/// <param name="ChildObj">対象GameObject</param>
	/// <returns>一番上の親</returns>
	static public UnityEngine.GameObject GetTopParent (UnityEngine.GameObject ChildObj)
	{
		UnityEngine.GameObject Obj = ChildObj;
		bool breakFlg = true;
		// Climbs parent links until one is null; an object with no parent is returned as it is.
		while (breakFlg) {
			if (Obj.transform.parent != null) {
				Obj = Obj.transform.parent.gameObject;
			} else {
				breakFlg = false;
			}
		}
		return Obj;
	}
	
	/// <summary>
	/// 対象GameObjectから親方向へ指定Componentを持つGameObjectを検索する
	/// </summary>
	/// <param name="ChildObj">対象GameObject</param>
	/// <param name="Name">指定Component名</param>
	/// <returns>指定Componentを持つGameObject</returns>
	static public UnityEngine.GameObject GetParentWithComponent (UnityEngine.GameObject ChildObj, string Name)
	{
		bool breakFlg = true;
		UnityEngine.Component ComponentInfo;
		// GetComponent with a string looks components up by type name; the start object is checked
		// before any ancestor, the first match going upward is returned, and null comes back once
		// the root has been checked without a match.
		UnityEngine.GameObject FindObj = ChildObj;
		
		//まず指定のオブジェクトを確認
		ComponentInfo = FindObj.GetComponent (Name);
		if (ComponentInfo != null) {
			return FindObj;
		}
		while (breakFlg) {
			if (FindObj.transform.parent != null) {
				FindObj = FindObj.transform.parent.gameObject;
				ComponentInfo = FindObj.GetComponent (Name);
				if (ComponentInfo != null) {
					return FindObj;
				}
			} else {
				breakFlg = false;
				FindObj = null;
			}
		}
		return FindObj;
	}
	
	/// <summary>
	/// 対象GameObjectに紐ずく小オブジェクトをもっているかを知らせます
	/// </summary>
	/// <param name="go">対象GameObject</param>
	static public bool IsHaveChild (UnityEngine.GameObject go)
	{
		// Counts only direct children; grandchildren alone do not count.
		if (go.transform.childCount != 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 対象GameObjectに紐ずく小オブジェクト(0番目)を取得します
	/// </summary>
	/// <param name="go">対象GameObject</param>
	static public UnityEngine.GameObject GetChildOne (UnityEngine.GameObject go)
	{
		if (go.transform.childCount != 0) {
			// Index 0 is the first direct child in hierarchy order; null when there is none.
			return go.transform.GetChild (0).gameObject;
		}
		return null;
	}
	
	//---------------------------------------------.

	/// <summary>
	/// 対象GameObject以下のマテリアルのカラー値を設定する
	/// </summary>
	/// <param name="Obj">対象GameObject</param>
	/// <param name="col">設定値</param>
	static public void SetMaterialColor (UnityEngine.GameObject Obj, UnityEngine.Color col)
	{
		int i;
		// GetComponentsInChildren includes Obj itself but skips inactive objects by default.
		// Reading Renderer.materials gives each renderer its own material instances, so materials
		// shared with other renderers keep their colour; every material slot, not only the first,
		// gets col.
		UnityEngine.Renderer[] rds = Obj.GetComponentsInChildren<UnityEngine.Renderer> ();
		foreach (UnityEngine.Renderer rd in rds) {
			if (rd != null) {
				for (i = 0; i < rd.materials.Length; i++) {
					rd.materials [i].color = col;
				}
			}
		}
	}
	
	/// <summary>
	/// 対象Renderer群のマテリアルのカラー値を設定する
	/// </summary>
	/// <param name="rds">対象Renderer群</param>
	/// <param name="col">設定値</param>
	static public void SetMaterialColor (UnityEngine.Renderer[] rds, UnityEngine.Color col)
	{
		int i;
		// Same per-renderer material update for a caller-supplied array; null entries are skipped.
		foreach (UnityEngine.Renderer rd in rds) {
			if (rd != null) {
				for (i = 0; i < rd.materials.Length; i++) {
					rd.materials [i].color = col;
				}
			}
		}
	}

	/// <summary>
	/// 対象GameObject以下描画制御を設定する
	/// </summary>
	/// <param name="Obj">対象GameObject</param>
	/// <param name="isDraw">描画するかどうか</param>
	static public void SetDraw (UnityEngine.GameObject Obj, bool isDraw)
	{
		// Only Renderer.enabled changes, so scripts, colliders and the GameObjects stay active;
		// inactive children are not found and keep their state.
		UnityEngine.Renderer[] rds = Obj.GetComponentsInChildren<UnityEngine.Renderer> ();
		foreach (UnityEngine.Renderer rd in rds) {
			rd.enabled = isDraw;
		}
	}
	
	//---------------------------------------------.

	/// <summary>
	/// 角度値2つの差分を求める （リミット付き）
	/// </summary>
	/// <param name="FromA">元角度 (0～360)</param>
	/// <param name="ToA">先角度 (0～360)</param>
	/// <param name="limit">最大差分</param>
	/// <returns>differentialA (-limit～limit)</returns>
	static public float LerpDegAngleLimit (float FromA, float ToA, float limit)
	{
		//角度値を0～360内に入れる
		while (FromA < 0) {
			FromA += 360;
		}
		while (FromA > 360) {
			FromA -= 360;
		}
		while (ToA < 0) {
			ToA += 360;
		}
		while (ToA > 360) {
			ToA -= 360;
		}
		// The wrapping above leaves both 0 and 360 as they are, so they do not match here, but the
		// branch below still yields 0 for that pair.
		if (FromA == ToA) {
			return 0.0f;
		}
		float differentialA;
		// Picks the shorter way round: when the raw gap is 180 or more, FromA is shifted by 360
		// toward ToA's side. From 350 to 10 gives a gap of 340, FromA becomes -10 and the
		// difference is +20; from 10 to 350 FromA becomes 370 and the difference is -20.
		if (UnityEngine.Mathf.Abs (FromA - ToA) < 180) {
			differentialA = ToA - FromA;
		} else {
			if (FromA < 180) {
				FromA += 360;
			} else {
				FromA -= 360;
			}
			differentialA = ToA - FromA;
		}
		// The step keeps its sign but its size is capped: a difference of 20 with limit 5 returns
		// 5, and -20 returns -5; a difference exactly equal to limit goes through the capped
		// branches and gives the same value.
		if (UnityEngine.Mathf.Abs (differentialA) < limit) {
			return differentialA;
		} else if (differentialA < 0) {
			return limit * -1;
		} else {
			return limit;
		}
	}
	
	/// <summary>
	/// 角度値2つの差分を求める　（比率での差分）
	/// </summary>
	/// <param name="FromA">元角度 (0～360)</param>
	/// <param name="ToA">先角度 (0～360)</param>
	/// <param name="Ratio">差分比率 (0～1)</param>
	/// <returns></returns>
	static public float LerpDegAngleRatio (float FromA, float ToA, float Ratio)
	{
		//角度値を0～360内に入れる
		while (FromA < 0) {
			FromA += 360;
		}
		while (FromA > 360) {
			FromA -= 360;
		}
		while (ToA < 0) {
			ToA += 360;
		}
		while (ToA > 360) {
			ToA -= 360;
		}
		if (FromA == ToA) {
			return 0.0f;
		}
		float differentialA;
		if (UnityEngine.Mathf.Abs (FromA - ToA) < 180) {
			differentialA = ToA - FromA;
		} else {
			if (FromA < 180) {
				FromA += 360;
			} else {
				FromA -= 360;
			}
			differentialA = ToA - FromA;
		}
		
		// The shortest signed difference is scaled, so From 10, To 350 and Ratio 0.5 give -10, and
		// Ratio 1 gives the full shortest difference.
		differentialA *= Ratio;
		
		return differentialA;
	}
	
	/// <summary>
	/// 角度を0 ～ 360度内に丸める
	/// </summary>
	/// <param name="angle">角度</param>
	/// <returns>角度 (0～360)</returns>
	static public float AngleIn0_360 (float angle)
	{
		// The result lies in [0, 360): -30 becomes 330, 725 becomes 5, and -360 goes up to 360 and
		// back down to 0.
		if (angle >= 0 && angle < 360) {
			return angle;
		}
		while (angle <= 0) {
			angle += 360;
		}
		while (angle >= 360) {
			angle -= 360;
		}
		
		return angle;
	}
	
	/// <summary>
	/// 角度を0 ～ -180, 0 ～ 180度内に丸める
	/// </summary>
	/// <param name="angle">角度 (-180度～180度)</param>
	/// <returns>角度 (-180度～180度)</returns>
	static public float AngleIn180_180 (float angle)
	{
		// The result lies in [-180, 180): 190 becomes -170, 180 becomes -180, and -180 is returned
		// unchanged by the early check.
		if (angle >= -180 && angle < 180) {
			return angle;
		}
		while (angle <= -180) {
			angle += 360;
		}
		while (angle >= 180) {
			angle -= 360;
		}
		
		return angle;
	}
	//---------------------------------------------.
	
	static public float DEG2RAD = 0.017453292f;

	/// <summary>
	/// ベクトルから 2D 平面での角度を取得
	/// </summary>
	/// <param name="outQuat">外部格納変数</param>
	/// <param name="addVec">ベクトル</param>
	/// <returns>外部格納変数</returns>
	static public bool CalcAheadQuatXY (out UnityEngine.Quaternion outQuat, UnityEngine.Vector3 addVec)
	{
		outQuat = UnityEngine.Quaternion.identity;
		// Only x and y are checked, so a vector along Z alone also returns false with the identity
		// rotation; otherwise the rotation turns local +X toward the vector, so (-1,0) gives 180
		// degrees about Z.
		if (addVec.x == 0 && addVec.y == 0) {
			return false;
		}
		// DEG2RAD holds degrees-to-radians (pi / 180), so dividing the Atan2 result in radians by it
		// gives degrees. For example, the vector (0, 1) gives pi/2, which becomes 90.
		outQuat = UnityEngine.Quaternion.Euler (0, 0, UnityEngine.Mathf.Atan2 (addVec.y, addVec.x) / DEG2RAD);
		return true;
	}
	
	/// <summary>
	/// ベクトルから 3D 平面での角度を取得
	/// </summary>
	/// <param name="outQuat">外部格納変数</param>
	/// <param name="addVec">ベクトル</param>
	/// <returns>外部格納変数</returns>
	static public bool CalcAheadQuatXYZ (out UnityEngine.Quaternion outQuat, UnityEngine.Vector3 addVec)
	{
		outQuat = UnityEngine.Quaternion.identity;
		if (addVec.x == 0 && addVec.y == 0 && addVec.z == 0) {
			return false;
		}
		UnityEngine.Vector3 tAddVec;
		tAddVec = addVec;
		// The XY projection is turned 90 degrees about Z below, so (x, y) becomes (-y, x), which
		// lies in the XY plane at right angles to the vector's XY part and serves as the up hint
		// for LookRotation.
		tAddVec.z = 0;
		
		//計算用回転行列の作成
		UnityEngine.Quaternion rot = UnityEngine.Quaternion.AngleAxis (90, UnityEngine.Vector3.forward);
		// LookRotation aims local +Z along addVec, and the trailing AngleAxis(-90, up) maps local
		// +X onto that +Z, so, as in CalcAheadQuatXY, local +X ends up along the vector, now
		// including its Z tilt.
		UnityEngine.Matrix4x4 ry = new UnityEngine.Matrix4x4 ();
		ry.SetTRS (UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);
		//ベクトルに回転を適用する
		UnityEngine.Vector3 cross = ry.MultiplyVector (tAddVec);
		
		//目的のベクトルの方角に向く回転の作成
		outQuat = UnityEngine.Quaternion.LookRotation (addVec, cross) * UnityEngine.Quaternion.AngleAxis (-90, UnityEngine.Vector3.up);
		return true;
	}
	/// <summary>
	/// 扇状の範囲内にあるかを判定します.
	/// </summary>
	/// <param name="centerPos">扇の中心ポジション</param>
	/// <param name="centerVec">扇の中心ベクトル</param>
	/// <param name="angle">扇の中心ベクトルからの角度</param>
	/// <param name="radius">扇の中心ベクトルからの距離</param>
	/// <param name="tgtPos">判定対象ポジション</param>
	/// <returns>範囲内にあるかどうか</returns>
	static public bool CheckFanInner (UnityEngine.Vector3 centerPos, UnityEngine.Vector3 centerVec, float angle, float radius, UnityEngine.Vector3 tgtPos)
	{
		UnityEngine.Vector3 v = tgtPos - centerPos;
		// Z is dropped, so both the angle test and the radius test work in the XY plane only.
		v.z = 0;

		float cv = UnityEngine.Mathf.Atan2 (centerVec.y, centerVec.x);
		cv /= DEG2RAD;

		// Rotating by minus the centre direction's angle puts the fan's centre line on +X, so the
		// Atan2 below gives the target's angle off that line in (-180, 180]. With centerVec (0,1)
		// the angle is 90, and an offset (1,1) becomes (1,-1), which is -45 degrees.
		UnityEngine.Quaternion rot = UnityEngine.Quaternion.AngleAxis (-cv, UnityEngine.Vector3.forward);
		UnityEngine.Matrix4x4 ry = new UnityEngine.Matrix4x4 ();
		UnityEngine.Vector3 pos_1;
		pos_1.x=0;pos_1.y=0;pos_1.z=0;
		UnityEngine.Vector3 sca_1;
		sca_1.x=1;sca_1.y=1;sca_1.z=1;
		ry.SetTRS (pos_1, rot, sca_1);
		v = ry.MultiplyVector (v);
		
		float rotA = UnityEngine.Mathf.Atan2 (v.y, v.x);
		rotA /= DEG2RAD;
		
		// angle is the full opening, split evenly on both sides; both tests are strict, so a
		// target exactly on the edge or at exactly radius is outside. The -45 example passes for
		// angle 100 and any radius above about 1.414.
		if (UnityEngine.Mathf.Abs (rotA) < angle * 0.5f) {
			if (v.magnitude < radius) {
				return true;
			}
		}
		return false;
	}

	//---------------------------------------------.
	//パーセンテージ抽選する.

	/// <summary>
	/// 抽選を行う.
	/// </summary>
	/// <param name="PerList">パーセンテージ配列を渡す(３０、３０、４０　のような感じ).</param>
	/// <returns>抽選結果を数字で返す</returns>
	static public int PickupOnePer (int[] PerList)
	{
		int i, ret;
		int sum = 0;
		
		// Weights need not add up to 100; they are summed and the draw is made over the total.
		for (i = 0; i < PerList.Length; i++) {
			sum += PerList [i];
		}
		//1d1 表現のため、他データと矛盾しないよう「+1する」
		ret = 1 + UnityEngine.Random.Range (0, sum);

		// Random.Range with ints excludes its maximum, so ret runs from 1 to sum and each index
		// wins with chance PerList[i]/sum. For {30,30,40} a ret of 45 leaves 15 after index 0 and
		// -15 after index 1, so 1 is returned.
		for (i = 0; i < PerList.Length; i++) {
			ret -= PerList [i];
			if (ret <= 0) {
				return i;
			}
		}
		// Reached when the loop never brings ret to zero or below, as with an empty list.
		return 0;
	}
	
	/// <summary>
	/// Texture の加算
	/// </summary>
	/// <param name="destTex">出力する Texture</param>
	/// <param name="srcTex">加算する Texture の配列</param>
	static public void TextureBlend_Add (UnityEngine.Texture2D destTex, UnityEngine.Texture2D[] srcTex)
	{
		//出力先 Texture のサイズを取得する
		int width = destTex.width;
		// destTex is written with SetPixel and read back with GetPixel, and each source is read at
		// destTex's pixel coordinates; nothing reaches the GPU until the final Apply.
		int height = destTex.height;
		int x, y;
		int LoopNum;
		
		//透明な色で埋める
		UnityEngine.Color col;
		col.r=0;col.g=0;col.b=0;col.a=0;
		// Cleared to transparent black first so the result depends only on the sources, not on
		// what destTex held before.
		for (x = 0; x < width; x++) {
			for (y = 0; y < height; y++) {
				destTex.SetPixel (x, y, col);
			}
		}

		//全ての Texture を加算する
		for (LoopNum = 0; LoopNum < srcTex.Length; LoopNum++) {
			//座標毎の処理
			for (x = 0; x < width; x++) {
				for (y = 0; y < height; y++) {
					//入力元 Texture の色
					col = srcTex [LoopNum].GetPixel (x, y);

					//出力先 Texture の色
					UnityEngine.Color destCol = destTex.GetPixel (x, y);

					//色を加算する
					destCol.r += col.r * col.a;
					
					// Each colour channel adds the source colour weighted by its alpha and is
					// clamped to 0..1; a source pixel (1,0,0,0.5) over the cleared texture gives
					// (0.5,0,0,0.5), and a second identical source brings it to (1,0,0,1).
					if (destCol.r > 1.0f) {
						destCol.r = 1.0f;
					}
					if (destCol.r < 0.0f) {
						destCol.r = 0.0f;
					}

					destCol.g += col.g * col.a;
					
					if (destCol.g > 1.0f) {
						destCol.g = 1.0f;
					}
					if (destCol.g < 0.0f) {
						destCol.g = 0.0f;
					}

					destCol.b += col.b * col.a;
					
					if (destCol.b > 1.0f) {
						destCol.b = 1.0f;
					}
					if (destCol.b < 0.0f) {
						destCol.b = 0.0f;
					}

					// Alpha is added unweighted, so overlapping sources reach full opacity sooner
					// than the colour channels brighten.
					destCol.a += col.a;
					
					if (destCol.a > 1.0f) {
						destCol.a = 1.0f;
					}
					if (destCol.a < 0.0f) {
						destCol.a = 0.0f;
					}
						
					//出力元の色を書き込む
					destTex.SetPixel (x, y, destCol);
				}
			}
		}
		
		//結果を反映する
		destTex.Apply ();
	}
	
	//---------------------------------------------.

	[System.Serializable]
	public class POINTNEXTDATA
	{
		/// <summary>
		/// Index into the POINTDATA array of the point this link moves to; GetNextPos may overwrite
		/// it with one of LinkIdxs.
		/// </summary>
		public int LinkIdx;
		/// <summary>
		/// When not empty, each index here becomes its own weighted slot in GetNextPos carrying the
		/// full LinkPer, so a link with three indices has three times the weight of a plain link
		/// with the same LinkPer.
		/// </summary>
		public int[] LinkIdxs;
		/// <summary>
		/// Selection weight for PickupOnePer; while any link of a point keeps the default -1 or
		/// another value of 0 or below, GetNextPos logs and returns -1 for that point.
		/// </summary>
		public int LinkPer;
		
		/// <summary>
		/// Maps the leg's normalized time to progress along it; PointMove counts the leg as
		/// finished once the curve or the time reaches 1.
		/// </summary>
		public UnityEngine.AnimationCurve SpeedCurve;
		/// <summary>
		/// Seconds per leg at speedMul 1, because PointMove adds deltaTime/MoveTime each frame.
		/// </summary>
		public float MoveTime;

		public bool IsShot;
		public int ShotGroupFlag;
		
		private POINTNEXTDATA()
		{
			// The default curve rises from 0 at time 0 to 1 at time 1, leaving the first key with
			// slope 0 and entering the second with slope 1, so movement starts slowly.
			SpeedCurve = new UnityEngine.AnimationCurve (new UnityEngine.Keyframe(0, 0.0f, 1, 0),
                                                         new UnityEngine.Keyframe(1, 1.0f, 1, 0));
			MoveTime = 1.0f;
			LinkPer = -1;
			
			IsShot = false;
			ShotGroupFlag = 0;
		}
	}

	[System.Serializable]
	public class POINTDATA
	{
		/// <summary>
		/// A world position in PointMove, or a position relative to OffsetPos in the _Offset
		/// variants.
		/// </summary>
		public UnityEngine.Vector3 Pos;
		/// <summary>
		/// Outgoing links that GetNextPos chooses among; an empty array makes it log and return 0.
		/// </summary>
		public POINTNEXTDATA[] NextPos;



		private POINTDATA()
		{
			Pos.x=0;Pos.y=0;Pos.z=0;
			NextPos = new POINTNEXTDATA[0];
		}
	}
	
	/// <summary>
	/// ポイント設定モームを初期化する(スタートポイント指定あり)
	/// </summary>
	/// <param name="Points">設定されたポイントリスト</param>
	/// <param name="NowPos">critical in パラメータ</param>
	/// <param name="NextIdxPos">critical in パラメータ</param>
	/// <param name="PointMoveTimer">critical in パラメータ</param>
	/// <param name="PrevBasePos">critical in パラメータ</param>
	/// <param name="startPos">critical in パラメータ</param>
	/// <param name="startPointIdx">スタートにするポイントインデックス</param>
	static public void InitPointMove (ref POINTDATA[] Points
		, ref int NowPos, ref int NextIdxPos, ref float PointMoveTimer, ref UnityEngine.Vector3 PrevBasePos
		, UnityEngine.Vector3 startPos, int startPointIdx)
	{
		NowPos = startPointIdx;
		// NextIdxPos has to be chosen before the first PointMove, which indexes NextPos with it
		// straight away; PrevBasePos is startPos, so the first leg starts from the caller's
		// position rather than from the start point's Pos.
		NextIdxPos = GetNextPos (ref Points, ref NowPos);
		PointMoveTimer = 0;
		PrevBasePos = startPos;
	}

	/// <summary>
	/// ポイント設定モームを初期化する(指定位置に近いポイントをスタートにする)
	/// </summary>
	/// <param name="Points">設定されたポイントリスト</param>
	/// <param name="NowPos">critical in パラメータ</param>
	/// <param name="NextIdxPos">critical in パラメータ</param>
	/// <param name="PointMoveTimer">critical in パラメータ</param>
	/// <param name="PrevBasePos">critical in パラメータ</param>
	/// <param name="startPos">critical in パラメータ</param>
	static public void InitPointMoveFromNear (ref POINTDATA[] Points
		, ref int NowPos, ref int NextIdxPos, ref float PointMoveTimer, ref UnityEngine.Vector3 PrevBasePos
		, UnityEngine.Vector3 startPos)
	{	//一番近いポイントをスタートとして探す
		int idx = 0;
		// The search keeps the first point strictly closer than the best so far, so ties go to the
		// lower index, and if no point is closer than 10000 units index 0 is used.
		float dis = 10000.0f;
		{
			float wdis;
			for (int loop = 0; loop < Points.Length; loop++) {
				wdis = (startPos - Points [loop].Pos).magnitude;
				if (wdis < dis) {
					idx = loop;
					dis = wdis;
				}
			}
		}
		//スタートポイントの設定
		NowPos = idx;
		NextIdxPos = GetNextPos (ref Points, ref NowPos);
		PointMoveTimer = 0;
		PrevBasePos = startPos;
	}

	/// <summary>
	/// ポイントに指定されるように移動させる（１フレーム分目的地点に動かす）
	/// </summary>
	/// <param name="outputPos">この値は使用されないので、テンポラリを渡すこと</param>
	/// <param name="Points">設定されたポイントリスト</param>
	/// <param name="NowPos">critical in パラメータ</param>
	/// <param name="NextIdxPos">critical in パラメータ</param>
	/// <param name="PointMoveTimer">critical in パラメータ</param>
	/// <param name="PrevBasePos">critical in パラメータ</param>
	/// <param name="speedMul">移動速度の倍率 [無い場合は1.0f]</param>
	/// <returns>目的地点に到達したかどうか</returns>
	static public bool PointMove (out UnityEngine.Vector3 outputPos
		, ref POINTDATA[] Points
		, ref int NowPos, ref int NextIdxPos, ref float PointMoveTimer, ref UnityEngine.Vector3 PrevBasePos
		, float speedMul = 1.0f)
	{
		int tgtPoint = Points [NowPos].NextPos [NextIdxPos].LinkIdx;
		// The timer is normalized: with MoveTime 2, speedMul 1 and a frame of 0.016 seconds it
		// grows by 0.008, so the leg takes about 125 frames, and speedMul 2 halves that.
		PointMoveTimer += (UnityEngine.Time.deltaTime / Points [NowPos].NextPos [NextIdxPos].MoveTime) * speedMul;

		UnityEngine.Vector3 retP;
		float t = Points [NowPos].NextPos [NextIdxPos].SpeedCurve.Evaluate (PointMoveTimer);
		// Negative curve values are held at 0 so the position never goes behind PrevBasePos;
		// values of 1 or more go to the arrival branch.
		if (t < 0) {
			t = 0;
		}
		
		if (t >= 1.0f || PointMoveTimer >= 1.0f) {	//到着判定
			// On arrival the position snaps to the target and the timer restarts from 0, dropping
			// any time beyond 1. The target becomes both PrevBasePos and NowPos, and GetNextPos
			// picks the next link, so the following call starts the next leg.
			retP = Points [tgtPoint].Pos;
			PointMoveTimer = 0;
			PrevBasePos = retP;
			NowPos = tgtPoint;
			NextIdxPos = GetNextPos (ref Points, ref NowPos);
			outputPos = retP;
			return true;
		} else {
			UnityEngine.Vector3 ret;
			// Interpolates on the straight line from where the leg began to the target; only the
			// pace along it follows the curve.
			UnityEngine.Vector3 dis = Points [tgtPoint].Pos - PrevBasePos;
			
			ret = PrevBasePos + (dis * t);
			outputPos = ret;
			return false;
		}
	}

	/// <summary>
	/// 次の移動先ポイントの取得
	/// </summary>
	/// <param name="Points">設定されたポイントリスト</param>
	/// <param name="nowPos">現在のポイントインデックス</param>
	/// <returns></returns>
	private static int GetNextPos (ref POINTDATA[] Points, ref int nowPos)
	{
		if (Points [nowPos].NextPos.Length == 0) {
			UnityEngine.Debug.Log ("Points[" + nowPos + "] NextPos Length = 0!!");
			return 0;
		}
		bool isValid = true;
		// A single link with LinkPer of 0 or below disqualifies the whole point.
		for (int loop = 0; loop < Points[nowPos].NextPos.Length; loop++) {
			if (Points [nowPos].NextPos [loop].LinkPer <= 0) { 
				isValid = false;
				break;
			}
		}
		if (isValid == false) {
			UnityEngine.Debug.Log ("Points[" + nowPos + "] NextPos LinkPer <= 0!!");
			return -1;
		}
		int i, per = 0;
		// The first pass counts weighted slots: one per entry of LinkIdxs, or one for a link
		// without LinkIdxs.
		for (i = 0; i < Points[nowPos].NextPos.Length; i++) {
			if (Points [nowPos].NextPos [i].LinkIdxs.Length != 0) {
				per += Points [nowPos].NextPos [i].LinkIdxs.Length;
			} else {
				per++;
			}
		}
		
		int[] savePer = new int[per];
		int[] savePoint = new int[per];
		int[] saveLinkIdx = new int[per];

		per = 0;
		// The second pass fills parallel arrays with each slot's weight, the NextPos entry it
		// belongs to, and its concrete target from LinkIdxs, or -1 when the link keeps its own
		// LinkIdx. For NextPos[0] with LinkPer 50 and LinkIdxs {3,4}, and NextPos[1] with LinkPer
		// 100 and no LinkIdxs, the slots are weights {50,50,100}, entries {0,0,1} and targets
		// {3,4,-1}.
		for (i = 0; i < Points[nowPos].NextPos.Length; i++) {
			if (Points [nowPos].NextPos [i].LinkIdxs.Length != 0) {
				for (int j = 0; j < Points[nowPos].NextPos[i].LinkIdxs.Length; j++) {
					savePer [per] = Points [nowPos].NextPos [i].LinkPer;
					savePoint [per] = i;
					saveLinkIdx [per] = Points [nowPos].NextPos [i].LinkIdxs [j];
					per++;
				}
			} else {
				savePer [per] = Points [nowPos].NextPos [i].LinkPer;
				savePoint [per] = i;
				saveLinkIdx [per] = -1;
				per++;
			}
		}
		
		int disrnd = PickupOnePer (savePer);
		int nextPos = savePoint [disrnd];
		// Drawing slot 1 (a chance of 50 in 200) returns entry 0 and writes 4 into its LinkIdx;
		// this write changes the POINTDATA passed in, and PointMove later reads the target through
		// that LinkIdx.
		if (saveLinkIdx [disrnd] != -1) {
			Points [nowPos].NextPos [nextPos].LinkIdx = saveLinkIdx [disrnd];
		}
		
		return nextPos;
	}
	
	//上記にオフセットついて移動する ---------------

	static public void InitPointMove_Offset (ref POINTDATA[] Points
		, ref int NowPos, ref int NextIdxPos, ref float PointMoveTimer, ref UnityEngine.Vector3 PrevBasePos
		, ref UnityEngine.Vector3 OffsetPos
		, UnityEngine.Vector3 startPos, int startPointIdx)
	{
		NowPos = startPointIdx;
		NextIdxPos = GetNextPos (ref Points, ref NowPos);
		PointMoveTimer = 0;
		// Points are relative here: the leg starts at the local origin and OffsetPos, set to
		// startPos, is added to every output, so the first leg runs from startPos toward startPos
		// plus the target's Pos.
		PrevBasePos = new UnityEngine.Vector3 (0, 0, 0);

		OffsetPos = startPos;
	}
	
	static public bool PointMove_Offset (out UnityEngine.Vector3 outputPos
		, ref POINTDATA[] Points
		, ref int NowPos, ref int NextIdxPos, ref float PointMoveTimer, ref UnityEngine.Vector3 PrevBasePos
		, ref UnityEngine.Vector3 OffsetPos)
	{
		int tgtPoint = Points [NowPos].NextPos [NextIdxPos].LinkIdx;
		// Same timing as PointMove, but without a speed multiplier.
		PointMoveTimer += (UnityEngine.Time.deltaTime / Points [NowPos].NextPos [NextIdxPos].MoveTime);

		UnityEngine.Vector3 retP;
		float t = Points [NowPos].NextPos [NextIdxPos].SpeedCurve.Evaluate (PointMoveTimer);
		if (t < 0) {
			t = 0;
		}
		
		if (t >= 1.0f || PointMoveTimer >= 1.0f) {	//到着判定
			retP = Points [tgtPoint].Pos;
			PointMoveTimer = 0;
			PrevBasePos = retP;
			NowPos = tgtPoint;
			NextIdxPos = GetNextPos (ref Points, ref NowPos);
			// With OffsetPos (10,0,0) and a target Pos of (1,2,0), arrival outputs (11,2,0), while
			// PrevBasePos keeps the relative (1,2,0).
			outputPos = OffsetPos + retP;
			return true;
		} else {
			UnityEngine.Vector3 ret;
			UnityEngine.Vector3 dis = Points [tgtPoint].Pos - PrevBasePos;
			
			ret = PrevBasePos + (dis * t);
			outputPos = OffsetPos + ret;
			return false;
		}
	}

	//---------------------------------------------.
	//上記から、パスを表示するようにした処理

	[System.Serializable]
	public class PATHDATA
	{
		public UnityEngine.GameObject PathGo;
		public string UsePathName;
		public float MoveTime;
		public UnityEngine.AnimationCurve SpeedCurve;

		public PATHDATA ()
		{
			PathGo = null;
			UsePathName = string.Empty;
			MoveTime = 10;

			// Both keys have value 1, so by default the curve stays flat at 1 across 0..1.
			SpeedCurve = new UnityEngine.AnimationCurve (new UnityEngine.Keyframe(0, 1.0f, 1, 0),
				                                         new UnityEngine.Keyframe(1, 1.0f, 1, 0));
		}
	}

	//---------------------------------------------
	//ポイントから数値を取り出して、ロープ状に調整した処理

	/// <summary>
	/// ロープ用格納データ
	/// </summary>
	[System.Serializable]
	public class ROPEDATA
	{
		/// <summary>
		/// チェインのどれかに紐づいた GameObject の参照ポインタ
		/// </summary>
		public UnityEngine.GameObject gameObj;
		/// <summary>
		/// 前のチェイン座標から自分の座標までの長さ
		/// </summary>
		public float length;
		/// <summary>
		/// 支点から座標値
		/// </summary>
		public UnityEngine.Vector3 pos;
		public ROPEDATA ()
		{
			gameObj = null;
			length = 0;
			// A new entry starts at (1,1,1), not the origin, and CalcRope's first pass measures
			// from every entry's pos, so these values shape the first result.
			pos = UnityEngine.Vector3.one;
		}
	}
	
	//---------------------------------------------.
	/// <summary>
	/// ロープの繋がりを計算します（self_orbit の連鎖処理）
	/// </summary>
	/// <param name="ropeData">ロープ情報</param>
	/// <param name="targetPos">引っ張る先</param>
	/// <param name="gVal">ぶら下げる値</param>
	/// <param name="lengthMul">長さの倍率</param>
	static public void CalcRope(ROPEDATA[] ropeData, UnityEngine.Vector3 targetPos, float gVal = 0f, float lengthMul = 1f)
	{
		int chainNum = ropeData.Length;
		UnityEngine.Vector3[] revList = new UnityEngine.Vector3[chainNum];

		// Index chainNum-1 is the end pulled to targetPos and index 0 is the anchor, whose pos is
		// never written; a single-entry array only gets its pos set.
		ropeData [chainNum-1].pos = targetPos;

		UnityEngine.Vector3 prevEndPos = targetPos;
		UnityEngine.Vector3 offsetV;

		// Walks back from the end, pulling each node toward the point placed just after it.
		// revList[loop] becomes the vector from node loop to node loop+1, with length
		// ropeData[loop].length times lengthMul, so the last entry's length is never used. A node
		// sitting exactly on that point gets a zero vector from Normalize and a zero-length
		// segment.
		for (int loop = chainNum-1-1; 0 <= loop; loop--) {
			offsetV = prevEndPos - ropeData [loop].pos;
			offsetV.Normalize ();
			offsetV *= ropeData [loop].length * lengthMul;
			revList [loop] = offsetV;
			
			prevEndPos -= offsetV;
		}

		// Adds gVal to each direction's y and rescales to the same length, tilting segments toward
		// +y or -y; a direction (1,0,0) of length 2 with gVal -1 becomes about (1.414,-1.414,0).
		for (int loop = chainNum-1-1; 0 <= loop; loop--) {
			offsetV = revList[loop];
			offsetV.y += gVal;
			offsetV.Normalize ();
			offsetV *= ropeData [loop].length * lengthMul;
			revList[loop] = offsetV;
		}
		
		// Positions are rebuilt forward from the fixed anchor by summing the vectors, so the end
		// reaches targetPos only when the lengths and tilts allow it; the end value set at the
		// start is overwritten here.
		prevEndPos = ropeData [0].pos;
		for (int loop = 1; loop < chainNum; loop++) {
			prevEndPos += revList [loop-1];
			ropeData [loop].pos = prevEndPos;
		}
	}

	/// <summary>
	/// ロープの繋がりを計算します（座標の可動域の制限、角度の可動域の制限 対応版）
	/// （先頭パーツの可動域の角度が180以内の場合のみの仕様となります）
	/// </summary>
	/// <param name="ropeData">ロープ情報</param>
	/// <param name="targetPos">引っ張る先</param>
	/// <param name="angLimit">ロープ１つあたりの有効角度</param>
	/// <param name="baseGo">支点のGameObject</param>
	/// <param name="angLimitBase">支点の有効角度 通常は angLimit の２倍です, -1が無制限</param>
	/// <param name="gVal">ロープに付与する重力</param>
	/// <param name="lengthMul">ロープの長さの倍率 [１より大きくすると引き延ばせる]</param>
	static public void CalcRope(ROPEDATA[] ropeData, UnityEngine.Vector3 targetPos
		, float angLimit, UnityEngine.GameObject baseGo, float angLimitBase, float gVal = 0f, float lengthMul = 1f)
    { 
		int chainNum = ropeData.Length;
		UnityEngine.Vector3[] revList = new UnityEngine.Vector3[chainNum];
		
		// This first pass is the same backward pull as in the other CalcRope overload.
		ropeData [chainNum-1].pos = targetPos;
		
		UnityEngine.Vector3 prevEndPos = targetPos;
		UnityEngine.Vector3 offsetV;
		
		for (int loop = chainNum-1-1; 0 <= loop; loop--) {
			offsetV = prevEndPos - ropeData [loop].pos;
			offsetV.Normalize ();
			offsetV *= ropeData [loop].length * lengthMul;
			revList [loop] = offsetV;
			
			prevEndPos -= offsetV;
		}
		
		//----------------.
		UnityEngine.Vector3 v;
		float orgA;
		float lastA;
		// A negative angLimitBase skips the anchor limit, and baseGo is then not read. Otherwise
		// the first segment's angle is measured from baseGo's Z rotation and clamped: with baseGo
		// at 30 degrees and the segment at 100, the relative 70 is cut to 45 for angLimitBase 45
		// and the segment is turned to 75 degrees.
		if (angLimitBase >= 0)
		{
			UnityEngine.Matrix4x4 mtx = new UnityEngine.Matrix4x4 ();
			UnityEngine.Matrix4x4 ret = new UnityEngine.Matrix4x4 ();
			
			//取得ベクトルの向きの角度
			v = baseGo.transform.eulerAngles;
			orgA = v.z;
			//ベクトル値を自身の向きに揃える
			UnityEngine.Quaternion rot = UnityEngine.Quaternion.AngleAxis (-orgA, UnityEngine.Vector3.forward);
			mtx.SetTRS (UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);
			v = mtx.MultiplyVector (revList [0]);
			
			//ベクトルから角度を作成する
			lastA = UnityEngine.Mathf.Atan2 (v.y, v.x);
			lastA /= DEG2RAD;
			if (lastA < -angLimitBase) {
				lastA = -angLimitBase;
			}
			if (lastA > angLimitBase)
			{
				lastA = angLimitBase;
			}
			
			//このQuaternionを作成
			rot = UnityEngine.Quaternion.AngleAxis (lastA + orgA, UnityEngine.Vector3.forward);
			// The replacement vector has length 1; the gravity pass below scales it back to the
			// segment length.
			ret.SetTRS (UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);
			
			//角度から修正ベクトルを取得する
			revList [0] = ret.MultiplyVector (UnityEngine.Vector3.right);
		}
		
		//----------------.
		UnityEngine.Matrix4x4 retV = new UnityEngine.Matrix4x4 ();

		// Each following segment is clamped to +/-angLimit relative to the segment before it,
		// working outward from the anchor. The last pass clamps entry chainNum-2, the final
		// direction entry.
		for (int loop = 0; loop < chainNum-1-1; loop++) {
			//取得ベクトルの向きの角度
			orgA = UnityEngine.Mathf.Atan2 (revList[loop].y, revList[loop].x);
			orgA /= DEG2RAD;
			
			//ベクトル値を自身の向きに揃える
			UnityEngine.Quaternion rot = UnityEngine.Quaternion.AngleAxis (-orgA, UnityEngine.Vector3.forward);
			retV.SetTRS (UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);
			// Expressed in the previous segment's frame, so Atan2 gives the bend between the two
			// segments.
			v = retV.MultiplyVector (revList [loop+1]);

			//ベクトルから角度を作成する
			lastA = UnityEngine.Mathf.Atan2 (v.y, v.x);
			lastA /= DEG2RAD;
			if (lastA < -angLimit) {
				lastA = -angLimit;
			}
			if (lastA > angLimit) {
				lastA = angLimit;
			}

			//このQuaternionを作成
			rot = UnityEngine.Quaternion.AngleAxis (lastA, UnityEngine.Vector3.forward);
			// The next segment becomes the previous one rotated by the clamped bend, so it also
			// inherits the previous vector's length; the pass after this restores each segment's
			// own length.
			retV.SetTRS(UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);

			//角度から修正ベクトルを取得する
			revList [loop+1] = retV.MultiplyVector(revList[loop]);
		}

		//------
		
		for (int loop = chainNum-1-1; 0 <= loop; loop--) {
			// Same gravity tilt and rescaling as in the other overload, applied after the angle
			// limits, so gVal can bend a segment beyond angLimit.
			v = revList[loop];
			v.y += gVal;
			v.Normalize ();
			v *= ropeData [loop].length * lengthMul;
			revList[loop] = v;
		}
		
		// Rebuilt from the anchor as in the other overload.
		prevEndPos = ropeData [0].pos;
		for (int loop = 1; loop < chainNum; loop++) {
			prevEndPos += revList [loop-1];
			ropeData [loop].pos = prevEndPos;
		}
	}

	/// <summary>
	/// ２Dの平面上での角度を求める処理
	/// </summary>
	/// <param name="baseGoEulerAngles">基準となる方向オブジェクトの角度</param>
	/// <param name="dirVector">元になる演算用方向オブジェクトのローカル角度</param>
	/// <param name="angLimitBase">最大写せる角度範囲</param>
	/// <returns>Matrix4x4</returns>
	static public UnityEngine.Matrix4x4 Calc2DAngleLimitedMtx (UnityEngine.Vector3 baseGoEulerAngles
		, UnityEngine.Vector3 dirVector, float angLimitBase)
	{
		UnityEngine.Vector3 v;
		UnityEngine.Matrix4x4 ret = new UnityEngine.Matrix4x4 ();

		v = baseGoEulerAngles;
		// Same clamp as the anchor step of CalcRope: dirVector's angle relative to the base Z
		// rotation is limited to plus or minus angLimitBase, and the matrix rotates by the base
		// angle plus the clamped angle. Applying it to Vector3.right gives the limited unit
		// direction; with a base of 30, a direction at 100 degrees and a limit of 45, the matrix
		// rotates by 75.
		float orgA = v.z;
		UnityEngine.Quaternion rot = UnityEngine.Quaternion.AngleAxis (orgA * -1, UnityEngine.Vector3.forward);
		ret.SetTRS (UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);
		v = ret.MultiplyVector (dirVector);
		float lastA = UnityEngine.Mathf.Atan2 (v.y, v.x);
		lastA /= DEG2RAD;//rad->deg
		if (lastA < -angLimitBase) {
			lastA = -angLimitBase;
		}
		if (lastA > angLimitBase) {
			lastA = angLimitBase;
		}
		rot = UnityEngine.Quaternion.AngleAxis (lastA + orgA, UnityEngine.Vector3.forward);
		ret.SetTRS (UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);

		return ret;
	}

	//---------------------------------------------
	//直線の入力ベクトルに対する反射ベクトルを求める
	
	static public float CalcReflex(out UnityEngine.Vector3 outAddVec, UnityEngine.Vector3 inAddVec, UnityEngine.Vector3 nomVec)
	{
		//計算用マトリクスの作成
		UnityEngine.Matrix4x4 rm = new UnityEngine.Matrix4x4 ();
		UnityEngine.Matrix4x4 rmTgt = new UnityEngine.Matrix4x4 ();
		UnityEngine.Quaternion rot;
		UnityEngine.Vector3 v;
		
		//壁ベクトルから計算用マトリクスを作成する
		v = nomVec;
		// The wall normal is flattened to XY and its angle rotA found, so rotating by -rotA lines
		// the normal up with +X.
		v.z = 0;
		v.Normalize ();
		float rotA = UnityEngine.Mathf.Atan2 (v.y, v.x);
		rotA /= DEG2RAD;//rad->deg
		rot = UnityEngine.Quaternion.AngleAxis (rotA * -1, UnityEngine.Vector3.forward);
		rm.SetTRS (UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);
		
		//計算対象ベクトルと壁ベクトルから逆回転する
		v=rm.MultiplyVector (inAddVec);
		// lastA is the incoming angle relative to the normal; negating it mirrors the direction
		// across the normal's line, and the rotation by rotA below turns the result back into
		// world space.
		float lastA = UnityEngine.Mathf.Atan2 (v.y, v.x);
		lastA /= DEG2RAD;//rad->deg
		lastA *= -1;//逆回転
		rot = UnityEngine.Quaternion.AngleAxis (lastA, UnityEngine.Vector3.forward);
		rm.SetTRS (UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);
		//戻す回転の作成
		rot = UnityEngine.Quaternion.AngleAxis (rotA, UnityEngine.Vector3.forward);
		rmTgt.SetTRS (UnityEngine.Vector3.zero, rot, UnityEngine.Vector3.one);
		rm = rmTgt * rm;
		//X方向にして戻したベクトルを求める
		v.x = 1;
		v.y = 0;
		v.z = 0;
		v = rm.MultiplyVector (v);
		//X方向ベクトルに逆向きの身にする
		outAddVec = v * -1;

		// The returned angle is in radians, unlike the intermediate degree values; for the example
		// above it is about -0.785.
		float outputA = UnityEngine.Mathf.Atan2 (outAddVec.y, outAddVec.x);
		return outputA;
	}
	
	//---------------------------------------------

	static public float GetTblValueStairs (float[] tbl, int minV, int maxV, int nowV)
	{
		int tlen = tbl.Length;
		// An empty table gives 0 and a one-entry table always gives that entry, before any range
		// math.
		if (tlen == 0) {
			return 0;
		}
		if (tlen == 1) {
			return tbl [0];
		}
		if (nowV < minV) {
			nowV = minV;
		}
		if (nowV > maxV) {
			nowV = maxV;
		}

		// nowV's place in [minV, maxV], as a percentage, picks one of tlen equal bands. With 4
		// entries, minV 0, maxV 100 and nowV 60, p is 60 and each band is 25 wide, so tbl[2] is
		// returned; nowV at maxV gives band 4, which is pulled back to the last entry.
		int len = maxV - minV;
		int wrk = nowV - minV;
		float p = (float)wrk / (float)len * 100;
		float delta = 100.0f / tlen;
		int div = (int)(p / delta);

		if (div >= tlen) {
			div = tlen - 1;
		}
		if (div < 0) {
			div = 0;
		}
		return tbl [div];

	}
	
	//---------------------------------------------
	//Vector3が適正値かを返す
	
	static public bool IsVector3NaN (UnityEngine.Vector3 vec)
	{
		// Only NaN counts; infinite components return false.
		if (float.IsNaN (vec.x)) { return true; }
		if (float.IsNaN (vec.y)) { return true; }
		if (float.IsNaN (vec.z)) { return true; }

		return false;
	}

    //---------------------------------------------
    //トップの親の名前を取得する

    static public string GetTopGoName(UnityEngine.GameObject go)
    {
        UnityEngine.GameObject obj = go;
        while (true)
        {
            // Same upward walk as GetTopParent, giving the root's name, or go's own name when it
            // has no parent.
            if (obj.transform.parent == null)
            {
                break;
            }
            obj = obj.transform.parent.gameObject;
        }
        return obj.name;
    }

	//---------------------------------------------.
	//ネコパンチのしっぽをトレースするやつ用

	static public void TrailSetup (UnityEngine.Vector3[] posData, UnityEngine.Vector3 startPos)
	{
		for (int loop = 0; loop < posData.Length; loop++)
		{
			// Collapses the trail onto one point, so every sampled position starts at startPos.
			posData[loop] = startPos;
		}
	}
	
	static public void TrailSetup(UnityEngine.Vector3[] posData, UnityEngine.Vector3[] posList)
	{
		// Copies posList in order and repeats its last entry once it runs out: a 3-entry list in 5
		// slots gives p0, p1, p2, p2, p2; extra list entries are ignored.
		int now = 0;
		for (int loop = 0; loop < posData.Length; loop++)
		{
			posData[loop] = posList[now];
			now++;
			if (now >= posList.Length)
			{
				now = posList.Length - 1;
			}
		}
	}
	
	static private void TrailShiftOne(UnityEngine.Vector3[] posData, UnityEngine.Vector3 startPos)
	{
		// Moves every point one slot toward the tail, dropping the last one, then writes the new
		// head.
		for (int loop = posData.Length-1; loop > 0; loop--)
		{
			posData[loop] = posData[loop-1];
		}
		posData[0] = startPos;
	}

	static public bool TrailRenew(UnityEngine.Vector3[] posData, UnityEngine.Vector3 nowPos, float limitLen)
	{
		// Measures from posData[1], the newest fixed point, so posData[0] is a free head that
		// follows the object and nothing shifts while it stays within limitLen.
		UnityEngine.Vector3 vc2 = posData[1] - nowPos;
		if (vc2.magnitude > limitLen)
		{
			UnityEngine.Vector3 pVec = vc2;
			pVec.Normalize ();
			pVec *= limitLen;
			// A new fixed point is placed exactly limitLen from posData[1] toward nowPos, and the
			// shift makes it the new posData[1] with nowPos as the head. With posData[1] at the
			// origin, nowPos at (3,0,0) and limitLen 1, the new point is (1,0,0); only one point
			// is added per call, so the head segment can stay longer than limitLen.
			posData [0] = posData [1] - pVec;
			TrailShiftOne (posData, nowPos);
			return true;
		}
		else
		{
			posData[0] = nowPos;//オブジェクト位置
			return false;
		}
	}
	
	static public UnityEngine.Vector3 TrailGetPos(UnityEngine.Vector3[] posData, float getLen)
	{

		// Defaults to the tail, returned when getLen reaches or passes the trail's total length.
		UnityEngine.Vector3 retPos = posData[posData.Length-1];
		
		float loopValueP1, loopValue, per, vcLen;
		
		float sumLen = 0.0f;
		{
			UnityEngine.Vector3 vec;
			// Accumulates segment lengths from the head and stops at the first segment whose end
			// passes getLen, interpolating inside it. For points (0,0,0), (2,0,0), (2,3,0) and
			// getLen 3, the first segment ends at 2, the second spans 2 to 5 and per is 1/3,
			// giving (2,1,0).
			for (int loop = 1; loop < posData.Length; loop++)
			{
				vec = posData[loop] - posData[loop - 1];
				vcLen = sumLen;
				sumLen += vec.magnitude;
				
				if (sumLen > getLen)
				{
					loopValueP1 = getLen - vcLen;
					loopValue = vec.magnitude;
					// Guards the division for a zero-length segment, which then yields its start
					// point.
					if (loopValue > 0.0f)
					{
						per = loopValueP1 / loopValue;
					}
					else
					{
						per = 0.0f;
					}
					retPos = UnityEngine.Vector3.Lerp(posData[loop - 1], posData[loop], per);
					return retPos;
				}
			}
		}
		return retPos;
	}
	
	static public void TrailGetPos_Continue_Init(ref int refIdx, ref float refLen)
	{
		// Starts at the segment from posData[0] to posData[1] with no length accumulated, which
		// begins a new sweep along the trail.
		refIdx = 1;
		refLen = 0.0f;
	}
	static public UnityEngine.Vector3 TrailGetPos_Continue(ref int refIdx, ref float refLen
		, UnityEngine.Vector3[] posData, float getLen)
	{
		
		UnityEngine.Vector3 retPos = posData[posData.Length-1];
		
		float loopValueP1, loopValue, per;
		
		float vcLen = 0.0f;
		// Resumes where the previous call stopped: refIdx is the segment index and refLen the
		// trail length up to that segment's start. With the points from TrailGetPos after Init,
		// getLen 1 returns (1,0,0) and leaves refIdx 1, refLen 0; getLen 3 then returns (2,1,0)
		// and leaves refIdx 2, refLen 2.
		float sumLen = refLen;
		{
			UnityEngine.Vector3 vec;
			int loop = refIdx;
			for (; loop < posData.Length; loop++)
			{
				vec = posData[loop] - posData[loop - 1];
				vcLen = sumLen;
				sumLen += vec.magnitude;
				
				if (sumLen > getLen)
				{
					// A getLen below refLen gives a negative per, which Vector3.Lerp clamps to 0,
					// so the start of the resumed segment is returned.
					loopValueP1 = getLen - vcLen;
					loopValue = vec.magnitude;
					if (loopValue > 0.0f)
					{
						per = loopValueP1 / loopValue;
					}
					else
					{
						per = 0.0f;
					}
					retPos = UnityEngine.Vector3.Lerp(posData[loop - 1], posData[loop], per);

					refIdx = loop;
					refLen = vcLen;
					return retPos;
				}
			}
		}
		
		// When getLen passes the end, the state points at the last segment with refLen at its
		// start, so a later call with a larger getLen returns the tail again.
		refIdx = posData.Length-1;
		refLen = vcLen;
		return retPos;
	}
	
	//---------------------------------------------.
	//数字の表示の調整（なくてもいいかもな関数の提供場所）

	static public void SetNumDisplay(UnityEngine.GameObject[] numGo, int value, string prefixName, bool isZeroDisp, bool isRightPadding = false)
	{
		UISprite sprite;
		int i, loop, len, pLen;
		
		len = 1;
		loop = 0;
		// Right padding counts the digits of value, up to 8, so that many slots at the end of
		// numGo carry digits and the slots before them are hidden.
		if (isRightPadding == true)
		{	//右詰め
			pLen = 1;
			if (value / 10 != 0)
			{
				pLen++;
			}
			if (value / 100 != 0)
			{
				pLen++;
			}
			if (value / 1000 != 0)
			{
				pLen++;
			}
			if (value / 10000 != 0)
			{
				pLen++;
			}
			if (value / 100000 != 0)
			{
				pLen++;
			}
			if (value / 1000000 != 0)
			{
				pLen++;
			}
			if (value / 10000000 != 0)
			{
				pLen++;
			}
			//右詰の開始位置
			loop = numGo.Length - pLen;
			if (loop < 0)
			{
				loop = 0;
			}
			if (loop >= numGo.Length)
			{
				loop = numGo.Length;
			}
		}
		//左の無駄時の位置を非表示にする
		for (i = 0; i < loop; i++)
		{
			numGo[i].SetActive(false);
		}
		//各桁の画像を設定
		for (i = loop; i < numGo.Length; i++)
		{
			// Slots are filled from the start index with the ones digit first, then tens and so
			// on, as len grows tenfold per slot; the sprite name is prefixName followed by that
			// digit. For 305 in 5 slots without padding, slots 0 to 2 get 5, 0 and 3; with
			// padding, slots 0 and 1 are hidden and slots 2 to 4 get 5, 0 and 3.
			sprite = numGo[i].GetComponent<UISprite>();
			sprite.spriteName = prefixName + ((value / len) % 10).ToString();
			//各桁は非表示かどうかを判定する
			if (isZeroDisp == false)
			{	//0を表示しない
				// With isZeroDisp false, a slot is hidden once value/len is 0, meaning no digits
				// remain at this place or above, except the first used slot, so 0 still shows one
				// "0"; the inner zero of 305 stays visible because 305/10 is 30.
				if (value / len == 0 && i != loop)
				{	//０の場合は非表示になる
					numGo[i].SetActive(false);
				}
				else
				{
					numGo[i].SetActive(true);
				}
			}
			else
			{	//０を表示する
				numGo[i].SetActive(true);
			}
			
			//位の調整
			len *= 10;
		}
	}





	static public string GetDebugMemorySizeString()
	{
		// false means no collection is forced first, so the managed figure can include garbage not
		// yet collected.
		long gc = System.GC.GetTotalMemory(false);
		// FindObjectsOfTypeAll also returns textures that are loaded but not used in a scene, so
		// TEX USE covers every loaded texture; "#,0" formats the numbers with thousands
		// separators.
		UnityEngine.Object[] textures = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Texture));
		long tex = 0;
		foreach (UnityEngine.Texture t in textures)
		{
			tex += UnityEngine.Profiler.GetRuntimeMemorySize(t);
		}
		string str = "GC MEM USE:" + gc.ToString("#,0")
			+ " HEAP USE:" + UnityEngine.Profiler.usedHeapSize.ToString("#,0")
				+ " TEX USE:" + tex.ToString("#,0");
		return str;
	}

    //---------------------------------------------.

    static public void PoseToAnimation(UnityEngine.Transform src, UnityEngine.Transform dest)
    {
        if (!src)
        {
            return;
        }
        if (!dest)
        {
            return;
        }

        // An Animation component is added when dest has none, so the animation property used below
        // finds one.
        if (!dest.animation)
        {
            dest.gameObject.AddComponent(typeof(UnityEngine.Animation));
        }

        UnityEngine.AnimationClip clip = new UnityEngine.AnimationClip();
        // src's whole local pose is baked into one clip whose curve paths are relative to dest.
        TransformToAnimationCurve(src, src, dest, dest, clip);

        // Add the new AnimationClip and always play it
        dest.gameObject.animation.AddClip(clip, "RagdollPose");
        // ClampForever holds the clip's last frame after it ends, so dest keeps the captured pose.
        dest.gameObject.animation["RagdollPose"].wrapMode = UnityEngine.WrapMode.ClampForever;
        dest.gameObject.animation.Play("RagdollPose");
    }

    static private void TransformToAnimationCurve(UnityEngine.Transform src, UnityEngine.Transform srcRoot, UnityEngine.Transform dest, UnityEngine.Transform destRoot, UnityEngine.AnimationClip clip)
    {
        if (!src)
        {
            return;
        }
        if (!dest)
        {
            return;
        }
        if (!clip)
        {
            return;
        }

        // The curve path comes from the dest hierarchy because the clip plays on dest, while the
        // values come from src.
        string path = GetTransformPathToRoot(dest, destRoot);

		float wrkTime = 0;
		UnityEngine.AnimationCurve curveP_X, curveP_Y, curveP_Z, curveR_W, curveR_X, curveR_Y, curveR_Z, curveS_X, curveS_Y, curveS_Z;
		// Each curve is flat at the current local value from time 0 to 1, so the clip holds one
		// pose; rotation is stored as its four quaternion components.
		curveP_X = UnityEngine.AnimationCurve.Linear(wrkTime, src.localPosition.x, 1, src.localPosition.x);
		curveP_Y = UnityEngine.AnimationCurve.Linear(wrkTime, src.localPosition.y, 1, src.localPosition.y);
		curveP_Z = UnityEngine.AnimationCurve.Linear(wrkTime, src.localPosition.z, 1, src.localPosition.z);
		curveR_W = UnityEngine.AnimationCurve.Linear(wrkTime, src.localRotation.w, 1, src.localRotation.w);
		curveR_X = UnityEngine.AnimationCurve.Linear(wrkTime, src.localRotation.x, 1, src.localRotation.x);
		curveR_Y = UnityEngine.AnimationCurve.Linear(wrkTime, src.localRotation.y, 1, src.localRotation.y);
		curveR_Z = UnityEngine.AnimationCurve.Linear(wrkTime, src.localRotation.z, 1, src.localRotation.z);
		curveS_X = UnityEngine.AnimationCurve.Linear(wrkTime, src.localScale.x, 1, src.localScale.x);
		curveS_Y = UnityEngine.AnimationCurve.Linear(wrkTime, src.localScale.y, 1, src.localScale.y);
		curveS_Z = UnityEngine.AnimationCurve.Linear(wrkTime, src.localScale.z, 1, src.localScale.z);


        // Set the curves to the AnimationClip
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localPosition.x", curveP_X);
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localPosition.y", curveP_Y);
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localPosition.z", curveP_Z);
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localRotation.w", curveR_W);
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localRotation.x", curveR_X);
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localRotation.y", curveR_Y);
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localRotation.z", curveR_Z);
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localScale.x", curveS_X);
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localScale.y", curveS_Y);
        clip.SetCurve(path, typeof(UnityEngine.Transform), "localScale.z", curveS_Z);


        // Recursion
        foreach (UnityEngine.Transform child in src)
        {
            // Children are matched by name under dest; a src child with no same-named dest child
            // is skipped along with its whole subtree.
            UnityEngine.Transform next = dest.Find(child.name);
            if (!next)
            {
                continue;
            }

            TransformToAnimationCurve(child, srcRoot, next, destRoot, clip);
        }
    }

    private static string GetTransformPathToRoot(UnityEngine.Transform t, UnityEngine.Transform root)
    {
        if (!t)
        {
            return string.Empty;
        }
        if (!root)
        {
            return string.Empty;
        }

        if (t == root)
        {
            return string.Empty;
        }

        // Prepends ancestor names until root: with root A and t at A/B/C the path is "B/C". If
        // root is not an ancestor, the walk stops at the top and the path starts at the topmost
        // object.
        string path = t.name;
        UnityEngine.Transform parent = t.parent;
        // The path excludes root and joins names with '/' for SetCurve. Passing root itself yields
        // an empty path.
        while (parent && parent != root)
        {
            path = path.Insert(0, parent.name + "/");
            parent = parent.parent;
        }

        return path;
    }


	//---------------------------------------------.

	//UNIX TIME じゃないとロジックが組めない・・・


	static System.DateTime UNIX_EPOCH = new System.DateTime (1970, 1, 1, 0, 0, 0, 0);
	
	//UNIX TIME の取得（戻り値：UNIX_TIME)
	static public long GetUnixTime (System.DateTime targetTime)
	{
		// ToUniversalTime treats a DateTime of Unspecified kind as local time and leaves a Utc
		// value unchanged; the cast drops fractional seconds toward zero, so 90.9 seconds after
		// the epoch gives 90.
		targetTime = targetTime.ToUniversalTime ();
		return (long)(targetTime - UNIX_EPOCH).TotalSeconds;
	}

	//---------------------------------------------.
	//メニューの表示オフセットの計算

	/// <summary>
	/// カーソル移動に合わせてメニューの表示位置とオフセットを更新する
	/// </summary>
	/// <param name="dispOffset">表示開始オフセット</param>
	/// <param name="dispPos">表示内のカーソル位置</param>
	/// <param name="dispWidth">表示できる項目数</param>
	/// <param name="menuItemNum">メニューの項目数</param>
	/// <param name="curDir">カーソルの移動方向</param>
	/// <returns>移動できたかどうか</returns>
	static public bool CalcMenuDispOffset (ref int dispOffset, ref int dispPos, int dispWidth, int menuItemNum, int curDir)
	{
		bool isMoved = true;
		if (curDir == 0) {
			return false;
		}
		// A menu shorter than the window shrinks the window to the item count and pins the offset
		// at 0, so the list never scrolls.
		if (menuItemNum < dispWidth) {
			dispWidth = menuItemNum;
			dispOffset = 0;
		}
		if (curDir < 0) {
			// Moving up shifts the cursor inside the window first and scrolls only when it would
			// leave the top; at offset 0 nothing scrolls and false is returned.
			dispPos--;
			if (dispPos < 0) {
				dispPos = 0;
				dispOffset--;
				if (dispOffset < 0) {
					dispOffset = 0;
					isMoved = false;
				}
			}
		}
		if (curDir > 0) {
			// Moving down mirrors this at the bottom edge: with 10 items, width 4, offset 2 and
			// cursor 3, the cursor stays at 3, the offset becomes 3 and true is returned because 3
			// + 4 is below 10.
			dispPos++;
			if (dispPos >= dispWidth) {
				dispPos = dispWidth - 1;
				dispOffset++;
				if (dispOffset + dispWidth >= menuItemNum) {
					dispOffset = menuItemNum - dispWidth;
					isMoved = false;
				}
			}
		}
		return isMoved;
	}

	//---------------------------------------------.
	//デバッグ出力

	static public void DebugPrintInts (string preString, int[] vals)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder (preString);
		for (int i = 0; i < vals.Length; i++) {
			// Each value is written as its index in brackets, then the value and a space, so {5,7}
			// with prefix "v:" logs "v:[0]5 [1]7 ".
			sb.Append ("[" + i + "]" + vals [i] + " ");
		}
		UnityEngine.Debug.Log (sb.ToString ());
	}

	static public void DebugPrintFloats (string preString, float[] vals)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder (preString);
		for (int i = 0; i < vals.Length; i++) {
			sb.Append ("[" + i + "]" + vals [i] + " ");
		}
		UnityEngine.Debug.Log (sb.ToString ());
	}

	static public void DebugPrintStackTrace ()
	{
		string trace = UnityEngine.StackTraceUtility.ExtractStackTrace ();
		UnityEngine.Debug.Log (trace);
	}

	//---------------------------------------------.

	[System.Serializable]
	public class CANONRESETDATA
	{
		public int RaidHpRefIndex;
		public int RaidHpRefSubIndex;
		public UnityEngine.GameObject[] BaseGoTbl;
		public CANONRESETDATA2[] SetPrefabTbl;

		private CANONRESETDATA ()
		{
			// Both indices default to -1.
			RaidHpRefIndex = -1;
			RaidHpRefSubIndex = -1;
		}
	}

	[System.Serializable]
	public class CANONRESETDATA2
	{
		public int Per;
		public UnityEngine.GameObject[] Prefab;
	}
	    
}
