/*
 * Scrollable text window built on WindowSimple. Awake finds the base window parts, then the scroll
 * view, vertical scrollbar and label under Panel/bg. Text can be set directly or through a
 * localization key. Each change moves the scrollbar to 0 and refreshes the scroll view to fit the
 * new text.
 */
using UnityEngine;

public class WindowLabel : WindowSimple
{
	UILabel mLabel;
	UIScrollView mScrollView;
	UIScrollBar mScrollBar;
	// Use this for initialization
	void Start () {
		WindowSimpleStartInit();
	}
	void Awake() {
		// Both lookups run in Awake so mClose exists before Start's WindowSimpleStartInit disables
		// it.
		SetWindowSimpleData();
		SetWindowLabelData();
	}
	// Update is called once per frame
	void Update () {
		// Advances the inherited open/close state machine once per frame.
		WindowSimpleMove();
	}

	public void SetWindowLabelData() {
		GameObject work_o= null;
		work_o = transform.Find("Panel/bg/ScrollView/").gameObject;
		if(work_o != null) {
			mScrollView = work_o.GetComponent<UIScrollView>();
		}
		work_o = transform.Find("Panel/bg/VerticalScrollBar/").gameObject;
		if(work_o != null) {
			mScrollBar = work_o.GetComponent<UIScrollBar>();
		}
		work_o = transform.Find("Panel/bg/ScrollView/Label").gameObject;
		mLabel = work_o.GetComponent<UILabel>();
	}

	public void SetLabelString(string str) {
		if(mLabel != null) {
			// A null string keeps the old text, while an empty string clears it.
			if(str != null) {
				mLabel.text = str;
				if(mScrollBar != null) {
					mScrollBar.value = 0.0f;
				}
				if(mScrollView != null) {
					// Recalculates the scrollbars after the new text changes the content size.
					mScrollView.UpdateScrollbars(true);
				}
			}
		}
	}

	public void SetScrollBarValue(float val) {
		if(mScrollBar != null) {
			mScrollBar.value = val;
		}
	}

	public void SetLabelStringFromLocalizationKey(string key) {
		if(key != null) {
			string str;
			
			//キーから文字列を取得する
			str = Localization.Get(key);
			//取得した文字列を設定
			this.SetLabelString(str);
		}
	}

	void Init() {

	}
	
	void Term() {
		
	}
}
