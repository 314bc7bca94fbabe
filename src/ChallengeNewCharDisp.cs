/*
 * Shows a character's bust-up picture with tweens over a background, driven by a frame-by-frame
 * state machine. Awake finds the bust-up and skip-hit child objects, and Start checks them,
 * instantiates the background prefab and rewinds every child tween. Update then goes from LOAD to
 * WAIT and starts assetLoad, which sets MOVE on success or TERM on failure. newCharDispMove and
 * term share the sub-step counter mRNo1, which FinishGoneTween resets to 0 when it hands over to
 * term.
 */
using System.Collections;
using UnityEngine;

public class ChallengeNewCharDisp : WindowBaseScript
{
	private enum eRNo0
	{
		R0_LOAD = 0,
		R0_WAIT,
		R0_MOVE,
		R0_TERM
	}

	private ChallengeNewCharDisp.eRNo0 mRNo0;

	private int mRNo1;

	private GameObject mHitSkip;

	private GameObject mBG;

	private GameObject mBustUp;

	private UISprite mBustUpSprite;

	private int mBustUpID;

	private float mTimer;

	private float mWaitTime;

	private UITweener[] mTweener;

	private bool mbAssetError;

	private void Start()
	{
		this.mRNo1 = 0;
		bool bInitFail = false;
		// If any child lookup failed, the display goes straight to TERM without loading anything.
		if (this.mBustUp == null || this.mHitSkip == null || this.mBustUpSprite == null)
		{
			bInitFail = true;
		}
		if (bInitFail)
		{
			this.mRNo0 = ChallengeNewCharDisp.eRNo0.R0_TERM;
			return;
		}
		this.mbDead = false;
		this.mbAssetError = false;
		this.mBG = (UnityEngine.Object.Instantiate(Resources.Load("Menu/Prefabs/PunchingBGPrefab")) as GameObject);
		Transform bgCamera = this.mBG.transform.FindChild("Camera");
		// Depth 75 decides where the background camera draws relative to other cameras.
		bgCamera.camera.depth = 75f;
		this.mBustUp.SetActive(false);
		this.mTweener = base.transform.GetComponentsInChildren<UITweener>(true);
		// Every tween is rewound to its start and disabled, so nothing plays until newCharDispMove
		// picks its group.
		for (int i = 0; i < this.mTweener.Length; i++)
		{
			UITweener tween = this.mTweener[i];
			tween.tweenFactor = 0f;
			tween.enabled = false;
		}
		this.mHitSkip.SetActive(false);
	}

	private void Awake()
	{
		this.mBustUp = base.transform.Find("move/BustUp").gameObject;
		if (this.mBustUp != null)
		{
			this.mBustUpSprite = this.mBustUp.GetComponent<UISprite>();
		}
		this.mHitSkip = base.transform.Find("Camera/hit_ban").gameObject;
	}

	private void Update()
	{
		switch (this.mRNo0)
		{
		case ChallengeNewCharDisp.eRNo0.R0_LOAD:
			this.mRNo0 = ChallengeNewCharDisp.eRNo0.R0_WAIT;
			base.StartCoroutine(this.assetLoad());
			break;
		case ChallengeNewCharDisp.eRNo0.R0_MOVE:
			this.newCharDispMove();
			break;
		case ChallengeNewCharDisp.eRNo0.R0_TERM:
			this.term();
			break;
		}
	}

	public void SetBustUpID(int char_id)
	{
		this.mBustUpID = char_id;
	}

	public void SkipNewCharDisp()
	{
		// Setting the timer past the wait makes the next move step advance at once; for example,
		// with a wait of 5 the timer becomes 6, so step 1 starts the group 10 tweens on the next
		// frame.
		this.mTimer = this.mWaitTime + 1f;
	}

	public void FinishGoneTween()
	{
		this.mRNo0 = ChallengeNewCharDisp.eRNo0.R0_TERM;
		this.mRNo1 = 0;
		this.mHitSkip.SetActive(false);
	}

	private IEnumerator assetLoad()
	{
		// The id is zero-padded to four digits, so id 12 gives "cut_pl0012Atlas".
		string _name = "cut_pl" + this.mBustUpID.ToString("D4") + "Atlas";
		string asset = "Menu/" + _name;
		if (DLManager.ResourcesOpen(asset) != DLSTAT.OK)
		{
			// The asset is closed even when opening fails.
			DLManager.ResourcesClose(asset);
			this.mbAssetError = true;
			this.mRNo0 = ChallengeNewCharDisp.eRNo0.R0_TERM;
			yield break;
		}
		GameObject _obj = null;
		DLSTAT sta;
		// Decoding is polled once per frame while it reports PROGRESS, and the read is skipped if
		// decoding ended in ERROR.
		while ((sta = DLManager.ResourcesDecode(asset)) == DLSTAT.PROGRESS)
		{
			yield return null;
		}
		if (sta != DLSTAT.ERROR)
		{
			while ((sta = DLManager.ResourcesRead<GameObject>(asset, _name, out _obj)) == DLSTAT.PROGRESS)
			{
				yield return null;
			}
		}
		// The asset is closed before its status is checked, so it is closed on both success and
		// error.
		DLManager.ResourcesClose(asset);
		if (sta == DLSTAT.ERROR)
		{
			this.mbAssetError = true;
			// On error the coroutine moves the state to TERM and exits.
			this.mRNo0 = ChallengeNewCharDisp.eRNo0.R0_TERM;
			yield break;
		}
		if (_obj != null)
		{
			this.mBustUpSprite.atlas = _obj.GetComponent<UIAtlas>();
		}
		else
		{
			this.mBustUpSprite.atlas = null;
		}
		this.mBustUpSprite.spriteName = "cut_pl" + this.mBustUpID.ToString("D4");
		this.mBustUp.SetActive(true);
		if (!this.mbAssetError)
		{
			this.mRNo0 = ChallengeNewCharDisp.eRNo0.R0_MOVE;
		}
		else
		{
			this.mRNo0 = ChallengeNewCharDisp.eRNo0.R0_TERM;
		}
	}

	private void newCharDispMove()
	{
		switch (this.mRNo1)
		{
		// Step 0 runs once: it plays tween group 5, starts a 5 second wait and enables the skip
		// hit area.
		case 0:
		{
			this.mRNo1++;
			this.mBustUp.SetActive(true);
			MenuManager.MenuSEShutter();
			for (int i = 0; i < this.mTweener.Length; i++)
			{
				UITweener tween = this.mTweener[i];
				if (tween.tweenGroup == 5)
				{
					tween.enabled = true;
					tween.Play(true);
				}
			}
			this.mTimer = 0f;
			this.mWaitTime = 5f;
			this.mHitSkip.SetActive(true);
			break;
		}
		// After the wait, tween group 10 plays and a 3 second wait starts before the display ends.
		case 1:
			this.mTimer += Time.deltaTime;
			if (this.mTimer >= this.mWaitTime)
			{
				this.mRNo1++;
				for (int i = 0; i < this.mTweener.Length; i++)
				{
					UITweener tween = this.mTweener[i];
					if (tween.tweenGroup == 10)
					{
						tween.enabled = true;
						tween.Play(true);
					}
				}
				this.mTimer = 0f;
				this.mWaitTime = 3f;
			}
			break;
		case 2:
			this.mTimer += Time.deltaTime;
			if (this.mTimer >= this.mWaitTime)
			{
				this.FinishGoneTween();
			}
			break;
		}
	}

	private void term()
	{
		switch (this.mRNo1)
		{
		// mRNo1 is incremented so the cleanup runs only once, and later frames fall into the empty
		// step 1.
		case 0:
			this.mRNo1++;
			this.mbDead = true;
			if (this.mBG != null)
			{
				this.mBG.SetActive(false);
				UnityEngine.Object.Destroy(this.mBG);
				this.mBG = null;
			}
			this.mBustUp.SetActive(false);
			if (this.mBustUpSprite.mainTexture != null)
			{
				// The sprite's texture and material are unloaded so that the loaded atlas does not
				// stay in memory.
				Resources.UnloadAsset(this.mBustUpSprite.mainTexture);
			}
			if (this.mBustUpSprite.material != null)
			{
				Resources.UnloadAsset(this.mBustUpSprite.material);
			}
			break;
		case 1:
			break;
		}
	}
}
