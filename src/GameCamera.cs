/*
 * Drives the battle camera as a state machine held in mStatus. State 0 follows both players, and
 * state 2 does the same while a one-second KO timer runs. States 1, 3, 4 and 5 play a clip on an
 * instantiated rig and copy its animated child's pose into this camera, mirrored by player
 * direction. The public Setup methods switch states and reset field of view, clear flags, culling
 * mask and light direction; Start must have loaded the rig before any of them is called. Clip
 * states end in tracking (state 1) or in idle state 6 (states 3, 4 and 5).
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour
{
	Camera					mMainCam;
	GameObject				mSpCamRoot;
	GameObject				mSpCamObj;
	/// <summary>
	/// Resting camera position; its z of -52 is the baseline distance assumed by the GetLimit
	/// formulas.
	/// </summary>
	Vector3					mBasePos;
	Vector3					mPos;
	/// <summary>
	/// Look-at target, kept in step with mPos by the tracking code.
	/// </summary>
	Vector3					mAt;
	int						mStatus;
	/// <summary>
	/// With 0 the rig stays where it is; with 1, root_move_sub pins it to mPlayer's position and
	/// rotation each frame. It also picks the mirroring branch in animation_camera_sub.
	/// </summary>
	int						mRootType;
	Player					mPlayer;
	Animation				mAnimation;
	/// <summary>
	/// State of the clip just started, kept so that frames where its time is still 0 can be
	/// skipped.
	/// </summary>
	AnimationState			mAnimState;
	/// <summary>
	/// Vertical shake offset, which flips sign and shrinks on each tracking frame.
	/// </summary>
	float					mShakeY;
	/// <summary>
	/// KO countdown in seconds.
	/// </summary>
	float					mTimer;
	/// <summary>
	/// Scales how far the look-at point rises as the players spread apart, and how far the starting
	/// position is lowered.
	/// </summary>
	public float			sAtY_Add = 1.0f;
	
	/// <summary>
	/// Euler angles for the key light. Index 0 is the neutral direction, and the clip states index
	/// with mPlayer.mDir + 1, so mDir must be -1, 0 or 1.
	/// </summary>
	static Vector3[]		sLightDirTbl = {
		new Vector3(48.0f,  0.0f,  0.0f),
		new Vector3(60.0f,-108.0f,-72.0f),
		new Vector3(60.0f, 108.0f,162.0f)
	};
	
	// Use this for initialization
	IEnumerator Start ()
	{
		while(!SysManager.sLoadFlag) yield return null;
		
		mMainCam = camera;
		
		// The rig starts inactive at the origin; the Setup methods activate it and move it onto a
		// player.
		mSpCamRoot = Instantiate( Resources.Load("Game/Prefabs/Stage/SpCameraRoot") ) as GameObject;
		mSpCamRoot.SetActive( false );
		mSpCamRoot.transform.position = Vector3.zero;
		mSpCamRoot.transform.rotation = Quaternion.identity;
		mSpCamRoot.transform.localScale = Vector3.one;
		mSpCamObj = mSpCamRoot.transform.Find("SpCameraObject").gameObject;
		mAnimation = mSpCamObj.GetComponent<Animation>();
		mAnimation.Stop();
		mAnimState = null;
		
		mPlayer = null;
		mStatus = 0;
		mRootType = 0;
		mShakeY = 0.0f;
		mTimer = 0.0f;
		
		mBasePos.x = 0.0f;
		mBasePos.y = 8.0f;
		mBasePos.z = -52.0f;
		mPos = mBasePos;
		mAt.x = mPos.x;
		mAt.y = mPos.y;
		mAt.z = 0.0f;
		// Aims horizontally while position and target share a height, then lowers the position by
		// sAtY_Add without re-aiming.
		transform.LookAt(mAt);
		
		mPos.y = mBasePos.y - sAtY_Add;
		transform.position = mPos;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Start is a coroutine that waits for the load flag, so the fields are unset until that
		// flag is true.
		if( !SysManager.sLoadFlag )return;
		
		switch( mStatus ) {
		case 0: MoveCamera();break;
		case 1: SpCamera();break;
		case 2: KoCamera();break;
		case 3: AppearCamera();break;
		case 4: WinCamera();break;
		case 5: LoseCamera();break;
		// State 6 leaves the camera where the last clip put it.
		case 6: break;
		}
	}
	
	public void Exit()
	{
		if( mSpCamRoot != null ) {
			Destroy( mSpCamRoot );
		}
	}
	
	void MoveCamera()
	{
		tracking_player_camera_sub();
		
		Stage.MoveStage();
	}
	
	void tracking_player_camera_sub()
	{
		if( GameManager.soPlayer[0] == null || GameManager.soPlayer[1] == null ) {
			return;
		}
		
		float x0 = GameManager.soPlayer[0].mPos.x;
		float x1 = GameManager.soPlayer[1].mPos.x;
		
		// Half the player spread, clamped to 8..13, sets the zoom. Example: x0 = -4 and x1 = 20
		// give distX 12 and look-at x 8. Look-at y is average height + 8 + 0.8 with sAtY_Add 1,
		// and z is 12/8 * -52 = -78 at 16:9. Narrower aspects push the camera further back.
		float distX = Mathf.Abs(x0 - x1) * 0.5f;
		if( distX < 8.0f ) distX = 8.0f;
		if( distX > 13.0f ) distX = 13.0f;
		
		float y0 = GameManager.soPlayer[0].mPos.y;
		float y1 = GameManager.soPlayer[1].mPos.y;
		
		// Heights below 0 count as 0 when placing the target.
		if( y0 < 0.0f ) y0 = 0.0f;
		if( y1 < 0.0f ) y1 = 0.0f;
		
		mAt.x = (x0 + x1) * 0.5f;
		mAt.y = (y0 + y1) * 0.5f + mBasePos.y + (distX - 8.0f) / 5.0f * sAtY_Add + mShakeY;
		mAt.z = 0.0f;
		
		mPos.x = mAt.x;
		mPos.y = mBasePos.y + mShakeY;
		mPos.z = distX / 8.0f * mBasePos.z / (mMainCam.aspect / 1.7777778f);
		
		// Shake is applied before it decays: 1.0 becomes -0.8, then 0.64, then -0.512, and is
		// zeroed once its magnitude drops below 0.01.
		mShakeY *= -0.8f;
		if( mShakeY < 0.01f && mShakeY > -0.01f ) {
			mShakeY = 0.0f;
		}
		
		transform.position = mPos;
		transform.LookAt(mAt);
	}
	
	void SpCamera()
	{
		// When the special clip ends, the camera returns straight to normal tracking.
		if( mAnimation.isPlaying == false ) {
			SetupNormalCamera();
			return;
		}
		
		//フレーム有効を確定してから動作
		if( mAnimState != null ) {
			if( mAnimState.time == 0.0f ) {
				return;
			}
		}
		
		root_move_sub();
		animation_camera_sub( mPlayer.mDir );
		
		// Only the acting player's character and effect layers are drawn, plus the shared layers,
		// so the opponent is hidden during the clip.
		if( mPlayer.mPlID == 0 ) {
			mMainCam.camera.cullingMask =
				(1<<LayerMask.NameToLayer("Default"))
				+(1<<LayerMask.NameToLayer("PLAYER1"))
				+(1<<LayerMask.NameToLayer("FLOOR"))
				+(1<<LayerMask.NameToLayer("EFFECT1"))
				+(1<<LayerMask.NameToLayer("EFFECT3"))
				;
		} else {
			mMainCam.camera.cullingMask =
				(1<<LayerMask.NameToLayer("Default"))
				+(1<<LayerMask.NameToLayer("PLAYER2"))
				+(1<<LayerMask.NameToLayer("FLOOR"))
				+(1<<LayerMask.NameToLayer("EFFECT2"))
				+(1<<LayerMask.NameToLayer("EFFECT3"))
				;
		}
		
		GameManager.soLight.transform.rotation = Quaternion.Euler( sLightDirTbl[mPlayer.mDir+1] );
		
		Stage.SpecialStage( mPlayer.mPlID );
	}
	
	void root_move_sub()
	{
		switch( mRootType ) {
		case 0: break;
		case 1:
			if( mPlayer != null ) {
				mSpCamRoot.transform.position = mPlayer.mPos;
				mSpCamRoot.transform.rotation = mPlayer.transform.rotation;
			}
			break;
		}
	}
	
	/// <summary>
	/// With mirror_flag 0 this copies the animated child's world pose. Otherwise it negates the
	/// child's local x and local yaw, rotates the result by the player's rotation and offsets it by
	/// the player's position. Root type 0 adds only the player's x and z; type 1 adds the full
	/// position.
	/// </summary>
	void animation_camera_sub( int mirror_flag )
	{
		// While the game is paused, or in a friend VS match whose network pad is not synchronised,
		// the clip is paused and the camera pose is left as it was.
		if( SysManager.IsPause() ) {
			EtcUtilScript.AnimationPause( mAnimation, true );
			return;
		} else {
			if( SysManager.sGameMode == SysManager.eGAMEMODE.VS && SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND
				&& GameIO.sNetworkPad_Syncronize == false ) {
				EtcUtilScript.AnimationPause( mAnimation, true );
				return;
			}
			EtcUtilScript.AnimationPause( mAnimation, false );
		}
		
		Vector3 aPos = mSpCamObj.transform.position;
		Quaternion aQr = mSpCamObj.transform.rotation;
		
		if( mirror_flag != 0 ) {
			Matrix4x4 aMtx;
			aMtx = new Matrix4x4();
			switch( mRootType ) {
			case 0:
				aPos.x = -mSpCamObj.transform.localPosition.x;
				aPos.y = mSpCamObj.transform.localPosition.y;
				aPos.z = mSpCamObj.transform.localPosition.z;
				
				aMtx.SetTRS(
					Vector3.zero,
					mPlayer.transform.rotation,
					Vector3.one
					);
				
				aPos = aMtx.MultiplyVector( aPos );
				aPos.x += mPlayer.transform.position.x;
				aPos.z += mPlayer.transform.position.z;
				
				Vector3 aQrAngle = mSpCamObj.transform.localEulerAngles;
				aQr = Quaternion.Euler(
					aQrAngle.x, -aQrAngle.y, aQrAngle.z
					);
				aQr = mPlayer.transform.rotation * aQr;
				break;
			case 1:
				aPos.x = -mSpCamObj.transform.localPosition.x;
				aPos.y = mSpCamObj.transform.localPosition.y;
				aPos.z = mSpCamObj.transform.localPosition.z;
				
				aMtx.SetTRS(
					Vector3.zero,
					mPlayer.transform.rotation,
					Vector3.one
					);
				
				aPos = aMtx.MultiplyVector( aPos );
				aPos += mPlayer.transform.position;
				aQrAngle = mSpCamObj.transform.localEulerAngles;
				aQr = Quaternion.Euler(
					aQrAngle.x, -aQrAngle.y, aQrAngle.z
					);
				aQr = mPlayer.transform.rotation * aQr;
				break;
			}
		}
		transform.position = aPos;
		transform.rotation = aQr;
		
		// The clip drives field of view through the child's scale y: a scale of 35 gives 35
		// degrees, and 1 or less falls back to 20.
		float nScaleY = mSpCamObj.transform.localScale.y;
		
		if( nScaleY <= 1.0f ) {
			mMainCam.fieldOfView = 20.0f;
		} else {
			mMainCam.fieldOfView = nScaleY;
		}
	}
	
	void KoCamera()
	{
		// SetupKoCamera sets this to 1, so KO tracking lasts one second of frame time before
		// SetupNormalCamera takes over.
		mTimer -= Time.deltaTime;
		if( mTimer < 0.0f ) {
			SetupNormalCamera();
			return;
		}
		
		tracking_player_camera_sub();
		
		Stage.KoStage();
	}
	
	void AppearCamera()
	{
		// Appear, win and lose clips end in state 6 rather than tracking, so a later Setup call is
		// needed before the camera moves again.
		if( mAnimation.isPlaying == false ) {
			mStatus = 6;
			return;
		}
		
		//フレーム有効を確定してから動作
		if( mAnimState != null ) {
			if( mAnimState.time == 0.0f ) {
				return;
			}
		}
		
		root_move_sub();
		animation_camera_sub( mPlayer.mDir );
		
		if( mPlayer.mPlID == 0 ) {
			mMainCam.camera.cullingMask =
				(1<<LayerMask.NameToLayer("Default"))
				+(1<<LayerMask.NameToLayer("PLAYER1"))
				+(1<<LayerMask.NameToLayer("FLOOR"))
				+(1<<LayerMask.NameToLayer("EFFECT1"))
				+(1<<LayerMask.NameToLayer("EFFECT3"))
				;
		} else {
			mMainCam.camera.cullingMask =
				(1<<LayerMask.NameToLayer("Default"))
				+(1<<LayerMask.NameToLayer("PLAYER2"))
				+(1<<LayerMask.NameToLayer("FLOOR"))
				+(1<<LayerMask.NameToLayer("EFFECT2"))
				+(1<<LayerMask.NameToLayer("EFFECT3"))
				;
		}
		// Unlike SpCamera, the light stays at the neutral direction here.
		GameManager.soLight.transform.rotation = Quaternion.Euler( sLightDirTbl[0] );
		
		Stage.MoveStage();
	}
	
	void WinCamera()
	{
		if( mAnimation.isPlaying == false ) {
			mStatus = 6;
			return;
		}
		
		//フレーム有効を確定してから動作
		if( mAnimState != null ) {
			if( mAnimState.time == 0.0f ) {
				return;
			}
		}
		
		root_move_sub();
		// Win poses are never mirrored.
		animation_camera_sub( 0 );
		
		if( mPlayer.mPlID == 0 ) {
			mMainCam.camera.cullingMask =
				(1<<LayerMask.NameToLayer("Default"))
				+(1<<LayerMask.NameToLayer("PLAYER1"))
				+(1<<LayerMask.NameToLayer("FLOOR"))
				+(1<<LayerMask.NameToLayer("EFFECT1"))
				+(1<<LayerMask.NameToLayer("EFFECT3"))
				;
		} else {
			mMainCam.camera.cullingMask =
				(1<<LayerMask.NameToLayer("Default"))
				+(1<<LayerMask.NameToLayer("PLAYER2"))
				+(1<<LayerMask.NameToLayer("FLOOR"))
				+(1<<LayerMask.NameToLayer("EFFECT2"))
				+(1<<LayerMask.NameToLayer("EFFECT3"))
				;
		}
		GameManager.soLight.transform.rotation = Quaternion.Euler( sLightDirTbl[0] );
		
		Stage.MoveStage();
	}
	
	void LoseCamera()
	{
		if( mAnimation.isPlaying == false ) {
			mStatus = 6;
			return;
		}
		
		//フレーム有効を確定してから動作
		if( mAnimState != null ) {
			if( mAnimState.time == 0.0f ) {
				return;
			}
		}
		
		root_move_sub();
		animation_camera_sub( mPlayer.mDir );
		
		// The lose view also hides the FLOOR layer and does not update the stage.
		if( mPlayer.mPlID == 0 ) {
			mMainCam.camera.cullingMask =
				(1<<LayerMask.NameToLayer("Default"))
				+(1<<LayerMask.NameToLayer("PLAYER1"))
				+(1<<LayerMask.NameToLayer("EFFECT1"))
				+(1<<LayerMask.NameToLayer("EFFECT3"))
				;
		} else {
			mMainCam.camera.cullingMask =
				(1<<LayerMask.NameToLayer("Default"))
				+(1<<LayerMask.NameToLayer("PLAYER2"))
				+(1<<LayerMask.NameToLayer("EFFECT2"))
				+(1<<LayerMask.NameToLayer("EFFECT3"))
				;
		}
		GameManager.soLight.transform.rotation = Quaternion.Euler( sLightDirTbl[mPlayer.mDir+1] );
	}
	
	/// <summary>
	/// Hides and resets the rig, then restores the full culling mask and the neutral light. It
	/// calls MoveCamera so the camera is placed on this frame rather than at the next Update.
	/// </summary>
	public void SetupNormalCamera()
	{
		mStatus = 0;
		mRootType = 0;
		mTimer = 0.0f;
		
		mMainCam.fieldOfView = 20.0f;
		mMainCam.clearFlags = CameraClearFlags.SolidColor;
		
		mSpCamRoot.SetActive( false );
		mSpCamRoot.transform.position = Vector3.zero;
		mSpCamRoot.transform.rotation = Quaternion.identity;
		
		mSpCamObj.transform.localScale = Vector3.one;
		mAnimation.Stop();
		mAnimState = null;
		
		mMainCam.camera.cullingMask
			= (1<<LayerMask.NameToLayer("Default"))
			+(1<<LayerMask.NameToLayer("PLAYER1"))
			+(1<<LayerMask.NameToLayer("PLAYER2"))
			+(1<<LayerMask.NameToLayer("SHELL1"))
			+(1<<LayerMask.NameToLayer("SHELL2"))
			+(1<<LayerMask.NameToLayer("FLOOR"))
			+(1<<LayerMask.NameToLayer("EFFECT1"))
			+(1<<LayerMask.NameToLayer("EFFECT2"))
			+(1<<LayerMask.NameToLayer("EFFECT3"))
			;
		
		GameManager.soLight.transform.rotation = Quaternion.Euler( sLightDirTbl[0] );
		
		MoveCamera();
	}
	
	/// <summary>
	/// The pose is applied from the next Update onward, once the clip time has moved past 0.
	/// </summary>
	public void SetupSpCamera( Player pl )
	{
		mStatus = 1;
		mRootType = 1;
		mTimer = 0.0f;
		mPlayer = pl;
		
		mMainCam.fieldOfView = 20.0f;
		mMainCam.clearFlags = CameraClearFlags.SolidColor;
		
		mSpCamRoot.SetActive( true );
		mSpCamRoot.transform.position = mPlayer.mPos;
		mSpCamRoot.transform.rotation = mPlayer.transform.rotation;
		mSpCamObj.transform.localScale = Vector3.one;
		mAnimation.Play("sp_camera000");
		mAnimState = mAnimation["sp_camera000"];
	}
	
	/// <summary>
	/// Same as SetupSpCamera but plays the jump clip.
	/// </summary>
	public void SetupSpJumpCamera( Player pl )
	{
		mStatus = 1;
		mRootType = 1;
		mTimer = 0.0f;
		mPlayer = pl;
		
		mMainCam.fieldOfView = 20.0f;
		mMainCam.clearFlags = CameraClearFlags.SolidColor;
		
		mSpCamRoot.SetActive( true );
		mSpCamRoot.transform.position = mPlayer.mPos;
		mSpCamRoot.transform.rotation = mPlayer.transform.rotation;
		mSpCamObj.transform.localScale = Vector3.one;
		mAnimation.Play("sp_camera001");
		mAnimState = mAnimation["sp_camera001"];
	}
	
	public void SetupKoCamera()
	{
		mStatus = 2;
		mRootType = 0;
		mTimer = 1.0f;
		
		mMainCam.fieldOfView = 20.0f;
		// Clears depth only, so the colour buffer is not wiped during the KO timer.
		mMainCam.clearFlags = CameraClearFlags.Depth;
		
		mSpCamRoot.SetActive( false );
		mSpCamRoot.transform.position = Vector3.zero;
		mSpCamRoot.transform.rotation = Quaternion.identity;
		mSpCamObj.transform.localScale = Vector3.one;
		mAnimation.Stop();
		mAnimState = null;
		
		mMainCam.camera.cullingMask
			= (1<<LayerMask.NameToLayer("Default"))
			+(1<<LayerMask.NameToLayer("PLAYER1"))
			+(1<<LayerMask.NameToLayer("PLAYER2"))
			+(1<<LayerMask.NameToLayer("SHELL1"))
			+(1<<LayerMask.NameToLayer("SHELL2"))
			+(1<<LayerMask.NameToLayer("FLOOR"))
			+(1<<LayerMask.NameToLayer("EFFECT1"))
			+(1<<LayerMask.NameToLayer("EFFECT2"))
			+(1<<LayerMask.NameToLayer("EFFECT3"))
			;
		
		GameManager.soLight.transform.rotation = Quaternion.Euler( sLightDirTbl[0] );
		
		// Runs one KO step at once, which already subtracts this frame's deltaTime from the timer.
		KoCamera();
	}
	
	public void SetupAppearCamera( Player pl )
	{
		mStatus = 3;
		mRootType = 1;
		mTimer = 0.0f;
		mPlayer = pl;
		
		mMainCam.fieldOfView = 20.0f;
		mMainCam.clearFlags = CameraClearFlags.SolidColor;
		
		mSpCamRoot.SetActive( true );
		mSpCamRoot.transform.position = mPlayer.mPos;
		mSpCamRoot.transform.rotation = mPlayer.transform.rotation;
		mSpCamObj.transform.localScale = Vector3.one;
		mAnimation.Play("entry_camera000");
		mAnimState = mAnimation["entry_camera000"];
	}
	
	public void SetupWinCamera( Player pl )
	{
		mStatus = 4;
		mRootType = 1;
		mTimer = 0.0f;
		mPlayer = pl;
		
		mMainCam.fieldOfView = 20.0f;
		mMainCam.clearFlags = CameraClearFlags.SolidColor;
		
		mSpCamRoot.SetActive( true );
		mSpCamRoot.transform.position = mPlayer.mPos;
		mSpCamRoot.transform.rotation = mPlayer.transform.rotation;
		mSpCamObj.transform.localScale = Vector3.one;
		mAnimation.Play("win_camera000");
		mAnimState = mAnimation["win_camera000"];
	}
	
	public void SetupLoseCamera( Player pl )
	{
		mStatus = 5;
		mRootType = 1;
		mTimer = 0.0f;
		mPlayer = pl;
		
		mMainCam.fieldOfView = 20.0f;
		mMainCam.clearFlags = CameraClearFlags.SolidColor;
		
		mSpCamRoot.SetActive( true );
		mSpCamRoot.transform.position = mPlayer.mPos;
		mSpCamRoot.transform.rotation = mPlayer.transform.rotation;
		mSpCamObj.transform.localScale = Vector3.one;
		mAnimation.Play("lose_camera000");
		mAnimState = mAnimation["lose_camera000"];
	}
	
	public void SetupShakeCamera( int shakeType )
	{
		// Type 0 means no shake, and types 1, 2 and 3 give amplitudes 0.25, 0.5 and 1.0, so
		// shakeType must be 0..3. A new shake replaces whatever is left of the old one.
		float[] shakeValue = { 0.25f, 0.5f, 1.0f };
		if( shakeType == 0 ) return;
		
		mShakeY = shakeValue[shakeType - 1];
	}
	
	/// <summary>
	/// True when a player-centred clip (state 1, 3, 4 or 5) is playing for the other player. KO and
	/// tracking never return true.
	/// </summary>
	public bool IsStopInSpCamera( Player pl )
	{
		if( mStatus == 1 || mStatus == 3 || mStatus == 4 || mStatus == 5 ) {
			if( mPlayer.mPlID != pl.mPlID ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Shadows are off during special, win and lose clips and after a clip ends. They stay on
	/// during the appear clip, KO and tracking.
	/// </summary>
	public bool IsShadowOffCamera()
	{
		if( mStatus == 1 || mStatus == 4 || mStatus == 5 || mStatus == 6 ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Tests pos against the visible box, with each side widened by the margins x and y; negative
	/// margins shrink the box. Only x is measured from the camera; heights are absolute.
	/// </summary>
	public bool ScreenInCheck( Vector3 pos, float x, float y )
	{
		pos.x -= mPos.x;
		
		float Limit_X = GetLimitX();
		Limit_X += x;
		if( pos.x > Limit_X || pos.x < -Limit_X ) return false;
		
		float Limit_D = GetLimitD();
		Limit_D -= y;
		if( pos.y < Limit_D ) return false;
		
		float Limit_U = GetLimitU();
		Limit_U += y;
		if( pos.y > Limit_U ) return false;
		
		return true;
	}
	
	public bool ScreenInCheckXonly( Vector3 pos, float x )
	{
		pos.x -= mPos.x;
		
		float Limit_X = GetLimitX();
		Limit_X += x;
		if( pos.x > Limit_X || pos.x < -Limit_X ) return false;
		
		return true;
	}
	
	public bool ScreenInCheckDonly( Vector3 pos, float y )
	{
		float Limit_D = GetLimitD();
		Limit_D -= y;
		if( pos.y < Limit_D ) return false;
		
		return true;
	}
	
	public bool ScreenInCheckUonly( Vector3 pos, float y )
	{
		float Limit_U = GetLimitU();
		Limit_U += y;
		if( pos.y > Limit_U ) return false;
		
		return true;
	}
	
	
	//ある位置における画面上の限界の値が返る(縦軸と横軸で共通)------------
	//
	//					+limit_u
	//
	//	-limit_x		+limit_x
	//
	//					-limit_d
	//----------------------------------------------------------------
	public float GetLimitX()
	{
		// The half-width grows with distance: 17 at mPos.z -52, 25 at -78 and 27 at -84.5.
		float Limit = 17.0f  +  10.0f*((mPos.z+52.0f)/-32.5f);		//(17/17-27)
		return Limit;
	}
	
	public float GetLimitU()
	{
		// Pitch comes from Unity's 0..360 range. A small downward tilt raises both vertical limits
		// by 32.5 times its tangent; for example, 2 degrees adds about 1.1.
		float tan = transform.rotation.eulerAngles.x;
		if( tan != 0.0f ) tan = Mathf.Tan( tan * Mathf.PI/180.0f );
		
		// The top edge is 18 at z -52 and rises by 4 for every 32.5 units further back.
		float Limit = 18.0f + 4.0f*((mPos.z+52.0f)/-32.5f)  -  -32.5f*tan;
		return Limit;
	}
	
	public float GetLimitD()
	{
		float tan = transform.rotation.eulerAngles.x;
		if( tan != 0.0f ) tan = Mathf.Tan( tan * Mathf.PI/180.0f );
		
		// The bottom edge is -2 at z -52 and falls by 4 for every 32.5 units further back; it
		// shares the same pitch shift as the top edge.
		float Limit = -2.0f - 4.0f*((mPos.z+52.0f)/-32.5f)  -  -32.5f*tan;
		return Limit;
	}
	
	void DebugCamera()
	{
		// Pad bits 2 and 8 move the target in x, bits 1 and 4 move it in y, and bits 16 and 32
		// move the camera in z, each by 0.05 per frame.
		int nPad = GameIO.sGamePad_Press[0];
		
		if( (nPad & 2) != 0 ) {
			mAt.x -= 0.05f;
		} else
		if( (nPad & 8) != 0 ) {
			mAt.x += 0.05f;
		}
		
		if( (nPad & 1) != 0 ) {
			mAt.y += 0.05f;
		} else
		if( (nPad & 4) != 0 ) {
			mAt.y -= 0.05f;
		}
		
		if( (nPad & 16) != 0 ) {
			mPos.z += 0.05f;
		} else
		if( (nPad & 32) != 0 ) {
			mPos.z -= 0.05f;
		}
		
		transform.position = mPos;
		transform.LookAt(mAt);
	}
}
