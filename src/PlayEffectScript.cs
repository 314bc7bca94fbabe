/*
 * Drives a spawned effect. Start gathers every ParticleSystem, Animation and Animator beneath the
 * object. Update then copies one slot of EffectManager.sPauseFlag (chosen by mPlID) onto them
 * through Pause, and counts lifeTime down until the object destroys itself. FinishNow ends the
 * effect at once.
 */
using UnityEngine;

public class PlayEffectScript : MonoBehaviour
{

	public float lifeTime = 3.0f;
	public int mPlID = -1;

	private Vector3 trans;

	private bool mCurrentPauseFlag;
	ParticleSystem[] mParticleSystem;
	Animation[] mAnimation;
	Animator[] mAnimator;

	void Awake()
	{
	}

	void Start()
	{
		mParticleSystem = gameObject.GetComponentsInChildren<ParticleSystem>();
		mAnimation = gameObject.GetComponentsInChildren<Animation>();
		mAnimator = gameObject.GetComponentsInChildren<Animator>();
		foreach( Animator anim in mAnimator ){
			anim.enabled = false;
			anim.enabled = true;
		}
	}

	void Update()
	{
		// A zero frame step, as when the time scale is zero, skips both the pause sync and the
		// countdown.
		if( Time.deltaTime == 0 ) return;
		
		//	ポーズ制御
		if( mPlID >= 0 ){
			if( EffectManager.sPauseFlag[ mPlID ] != mCurrentPauseFlag ){
				Pause( EffectManager.sPauseFlag[ mPlID ] );
				mCurrentPauseFlag = EffectManager.sPauseFlag[ mPlID ];
			}
			if( mCurrentPauseFlag ) return;
		}

		//	生存時間管理
		if( lifeTime >= 0 ){
			// Only a non-negative lifeTime counts down, so a negative one keeps the effect alive
			// until FinishNow; 3.0 at 0.02 s frames destroys it after about 150 frames.
			lifeTime -= Time.deltaTime;
			if( lifeTime < 0 ){
				Object.Destroy( this.gameObject );
				return;
			}
		}
	}
	void LateUpdate()
	{
		if( Time.deltaTime == 0 ) return;
	}

	public void SetPosition( Vector3 Pos )
	{
		transform.position = Pos;
	}
	public void SetRotation( Quaternion Rot )
	{
		transform.rotation = Rot;
	}

	public void SetMaster( Transform MasterTrans,Vector3 Trans )
	{
	}

	public void FinishNow()
	{
		Object.Destroy( this.gameObject );
	}

	//	アニメーションポーズ操作
	public void Pause( bool isPause )
	{
		foreach( ParticleSystem p in mParticleSystem ){
			if( isPause ){
				p.Pause();
			}else{
				p.Play();
			}
		}
		foreach( Animation a in mAnimation ){
			EtcUtilScript.AnimationPause( a ,isPause );
		}
		float spd = isPause ? 0.0f : 1.0f;
		foreach( Animator a in mAnimator ){
			a.speed = spd;
		}
	}
}
