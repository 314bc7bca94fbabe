using UnityEngine;

public class RoundUI : MonoBehaviour
{
	/// <summary>
	/// Step of the timed sequence in Update: steps 0 and 1 wait and then play a sound, step 2 waits
	/// and then destroys, and step 3 does nothing.
	/// </summary>
	int mRNo;
	/// <summary>
	/// Counts down once per Update call, so the waits are in frames, not seconds.
	/// </summary>
	int mWTime;

	void Start()
	{
		TweenScale tween = transform.Find( "Fight" ).GetComponent<TweenScale>();
		tween.onFinished.Add( new EventDelegate( this,"OnRoundFinished" ) );
		Transform number = transform.Find ( "Number" );
		UISprite[] sprite = new UISprite[3];
		sprite[0] = number.transform.Find( "0" ).GetComponent<UISprite>();
		sprite[1] = number.transform.Find( "1" ).GetComponent<UISprite>();
		sprite[2] = number.transform.Find( "2" ).GetComponent<UISprite>();
		int round = GameManager.sRound + 1;
		// Capped so the round fits the three digit sprites.
		if ( round > 999 ) round = 999;
		// One digit is centred; two digits sit at 47 and -47.
		if ( round < 10 )
		{
			sprite[0].transform.localPosition = new Vector3( 0,0,0 );
			sprite[1].gameObject.SetActive( false );
			sprite[2].gameObject.SetActive( false );
		}
		else if ( round < 100 )
		{
			sprite[0].transform.localPosition = new Vector3( 47,0,0 );
			sprite[1].transform.localPosition = new Vector3( -47,0,0 );
			sprite[2].gameObject.SetActive( false );
		}

		// Digits fill from the ones place, so round 42 gives sprite0 "text_r2", sprite1 "text_r4"
		// and sprite2 "text_r0", which stays hidden.
		sprite[0].spriteName = "text_r" + round % 10;
		round /= 10;
		sprite[1].spriteName = "text_r" + round % 10;
		round /= 10;
		sprite[2].spriteName = "text_r" + round % 10;

		mRNo = 0;
		mWTime = 30;
	}

	void Update()
	{
		switch ( mRNo )
		{
		case 0:
			if ( --mWTime<=0 )
			{
				SoundManager.CallSe( "Se/System/sys_005_se" );
				mRNo = 1;
				mWTime = 30;
			}
			break;

		case 1:
			if ( --mWTime<=0 )
			{
				SoundManager.CallSe( "Se/Battle/btl_071_se" );
				mRNo = 2;
				mWTime = 90;
			}
			break;
		
		case 2:
			if ( --mWTime<=0 )
			{
				Destroy( gameObject );
				// Step 3 keeps the last frames before removal from running step 2 again.
				mRNo = 3;
			}
			break;
		}
	}

	/// <summary>
	/// Hooked to the Fight tween in Start, so this may end the sequence early.
	/// </summary>
	public void OnRoundFinished()
	{
		Destroy( gameObject );
	}
}
