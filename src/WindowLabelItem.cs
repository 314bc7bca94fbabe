using UnityEngine;

/// <summary>
/// Adds a two-button row to the WindowSimple on the same object. SetType picks the layout and what
/// a press does, and SetButtonStr fills the two button labels from localization keys.
/// PressItemButton stores the pressed button's number in the window's mFree. Update deactivates
/// this object once the window reports it is dead.
/// </summary>
public class WindowLabelItem : MonoBehaviour {
	public enum eDeadType {
		DEAD_DEC_ = 0,
		DEAD_NO__,
		TYPE_MAX__,
	};
	public enum eType {
		TYPE_ITEM2 = 0,
		TYPE_MAX__,
	};
	WindowSimple mWindowSimple;
	GameObject mItem2;
	eType mType;
	eDeadType mDeadType;
	// Use this for initialization
	void Start () {
		// mType defaults to TYPE_ITEM2 (0), so the item2 row is shown unless SetType chose
		// otherwise before Start.
		if(mType == eType.TYPE_ITEM2) {
			if(mItem2 != null) {
				mItem2.SetActive(true);
			} else {
				mItem2.SetActive(false);
			}
		}
	}
	
	void Awake() {
		mWindowSimple = GetComponent<WindowSimple>();
		mItem2= this.transform.Find("Panel/bg/item2").gameObject;
	}

	void Update () {
		if(mWindowSimple != null) {
			// Deactivating the object stops its Updates once the close sequence has finished.
			if(mWindowSimple.IsDead() == true) {
				this.gameObject.SetActive(false);
			}
		}
	}
	public void SetType(eType type_w, eDeadType dead_w) {
		mType = type_w;
		mDeadType = dead_w;
	}
	public void PressItemButton(GameObject _object) {
		int inum = 0;
		// Button objects are named by number, so a button named "1" stores 1 in mFree; non-numeric
		// names do nothing.
		if(int.TryParse(_object.gameObject.name, out inum) == true) {
			if(mWindowSimple != null) {
				mWindowSimple.mFree = inum;
				// DEAD_NO__ only plays the decide sound and keeps the window open, while DEAD_DEC_
				// starts closing it.
				if(mDeadType==eDeadType.DEAD_NO__) {
					MenuManager.MenuSEDecide();
				} else {
					mWindowSimple.WindowCanceled();
				}
			}
		}
	}

	public void SetButtonStr(int ix,string key_w) {
		GameObject workObj = null;
		// Only indexes 0 and 1 map to a button; any other index leaves workObj null and changes
		// nothing.
		if(ix==0) {
			workObj = this.transform.Find("Panel/bg/item2/0/Label").gameObject;
		} else if(ix==1) {
			workObj = this.transform.Find("Panel/bg/item2/1/Label").gameObject;
		}
		if(workObj != null) {
			UILocalize loc = workObj.GetComponent<UILocalize>();
			if(loc != null) {
				// Key, value and label text are all updated so the localized string shows at once.
				loc.key = key_w;
				string str = Localization.Get(loc.key);
				//取得した文字列を設定
				loc.value = str;
				UILabel lab = workObj.GetComponent<UILabel>();
				if(lab != null) {
					lab.text = str;
				}
			}
		}
	}
}
