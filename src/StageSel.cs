/*
 * Builds a scrollable stage-selection window. Start collects the stage numbers 0–17 that appear in
 * CharSel.single_stage_tbl with a nonzero saved selectable ID, spawns one tappable icon per stage
 * in the grid, and wires the existing child named "10000" as a random pick. Awake must run first
 * to find the scroll view, grid, scroll bar and WindowSimple. If a required one is missing, Start
 * goes straight to teardown. A tap stores the chosen stage in the window's mFree and cancels the
 * window, and Update waits for the window to die and then destroys the icons.
 */
using UnityEngine;

public class StageSel : MonoBehaviour
{
	private enum eRNo0 {
		R0_MOVE,
		R0_TERM
	};
	eRNo0	mRNo0;
	int		mRNo1;

	WindowSimple	mWindowSimple;
	int[]			mExistStage;
	uint			mStageMax;

	GameObject[]				mIconPrefab;

	UIScrollView	mScrollView;
	GameObject		mGridObject;
	UIGrid			mGrid;
	UIScrollBar		mScrollBar;

	// Use this for initialization
	void Start()
	{
		mRNo1 = 0;
		bool	error = false;
		if(
			(mWindowSimple == null) ||
			(mScrollView == null) ||
			(mGridObject == null)
		)
		{
			error = true;
		}

		if(error)
		{
			mRNo0 = eRNo0.R0_TERM;
			return;
		}


		int	i, j;
		mExistStage = new int[18];
		for(i = 0;i < 18;i++)
		{
			mExistStage[i] = -1;
		}
		mStageMax = 0;
		// A stage i is kept once, in ascending order, if any table index j holds i and save ID j
		// is nonzero; the break stops duplicates. If only stages 2 and 5 qualify, mExistStage
		// becomes {2,5,-1,...} and mStageMax is 2.
		for(i = 0;i < 18;i++)
		{
			for(j = 0;j < CharSel.single_stage_tbl.Length;j++)
			{
				if( (CharSel.single_stage_tbl[j] == i) &&
					(SysManager.GetSaveSelableID((ushort)j) != 0)	)
				{
					mExistStage[mStageMax] = i;
					mStageMax++;
					break;
				}
			}
		}

		mRNo0 = eRNo0.R0_MOVE;
		mIconPrefab = new GameObject[mStageMax];
		for(i = 0;i < mStageMax;i++)
		{
			mIconPrefab[i] = null;
		}

		GameObject		obj = mGridObject.transform.FindChild("10000").gameObject;
		if(obj != null)
		{
			EventDelegate	del = new EventDelegate(this,"IconTap");
			EventDelegate.Parameter par = del.parameters[0];
			par.value = 10000;
			obj.GetComponent<UIEventTrigger>().onClick.Add( del );

			Vector3		p = obj.transform.localPosition;
			p.x = 0.0f;
			obj.transform.localPosition = p;
		}

		for(i = 0;i < mStageMax;i++)
		{
			mIconPrefab[i] = NGUITools.AddChild(mGridObject, Resources.Load("Menu/Prefabs/StageIconPrefab") as GameObject );  

			if(mIconPrefab[i] != null)
			{
				GameObject	icon = mIconPrefab[i];
				icon.name = mExistStage[i].ToString();
				Vector3		p = icon.transform.localPosition;
				// Icons are spaced 10 units apart here, but the grid reposition below lays them
				// out again when a UIGrid exists.
				p.x = 10 * i;
				icon.transform.localPosition = p;

				obj = icon.transform.FindChild("stage").gameObject;
				if(obj != null)
				{
					UISprite	spr = obj.GetComponent<UISprite>();
					if(spr != null)
					{
						// The number is padded to three digits, so stage 7 gives "ico_bg007".
						spr.spriteName = "ico_bg" + mExistStage[i].ToString("D3");
					}
				}

				EventDelegate	del = new EventDelegate(this,"IconTap");
				EventDelegate.Parameter par = del.parameters[0];
				par.value = mExistStage[i];
				icon.GetComponent<UIEventTrigger>().onClick.Add( del );
			}
		}


		if(mGrid != null)
		{
			mGrid.Reposition();
		}
		mScrollView.ResetPosition();
		if(mScrollBar != null)
		{
			mScrollBar.value = 0.0f;
		}
		mScrollView.UpdateScrollbars(true);

		mWindowSimple.GetWindowClose().enabled = false;
	}


	void Awake()
	{
		GameObject	panel = transform.Find("Panel/bg/ScrollView").gameObject;
		if(panel != null)
		{
			mScrollView		= panel.GetComponent<UIScrollView>();
			mGridObject		= panel.transform.Find("Grid").gameObject;
			if(mGridObject != null)
			{
				mGrid		= mGridObject.GetComponent<UIGrid>();
			}
		}
		GameObject	scr = transform.Find("Panel/bg/VerticalScrollBar").gameObject;
		if(scr != null)
		{
			mScrollBar = scr.GetComponent<UIScrollBar>();
		}

		mWindowSimple		= GetComponent<WindowSimple>();
	}

	void Update () {
		switch(mRNo0)
		{
		case eRNo0.R0_MOVE:			
			// The close control is disabled again every frame while the window is open.
			mWindowSimple.GetWindowClose().enabled = false;
			if(mWindowSimple.IsDead())
			{
				mRNo0 = eRNo0.R0_TERM;
				mRNo1 = 0;
			}
			break;
		case eRNo0.R0_TERM:			
			term();
			break;
		}
	}
	public void IconTap(object obj)
	{
		int stage = (int)obj;
		if(stage >= 10000)
		{
			// The int overload excludes the upper bound, so this picks an index from 0 to
			// mStageMax-1.
			stage = UnityEngine.Random.Range(0,(int)mStageMax);
			if(mStageMax > 0)
			{
				stage = mExistStage[stage];
			}
		}
		mWindowSimple.mFree = stage;
		mWindowSimple.WindowCanceled();
	}
	void term()
	{
		// mRNo1 makes the icons be destroyed only on the first teardown frame; later frames fall
		// into case 1 and do nothing.
		switch(mRNo1)
		{
		case 0:
			mRNo1++;
			for(int i = 0;i < mStageMax;i++)
			{
				if(mIconPrefab[i] != null)
				{
					mIconPrefab[i].SetActive(false);
					NGUITools.Destroy(mIconPrefab[i]);
					mIconPrefab[i] = null;
				}
			}
			break;
		case 1:
			break;
		}
	}
}
