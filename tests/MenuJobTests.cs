using System;
using System.IO;
using UnityEngine;
using Xunit;

// The menu jobs (options, stamina, shop, data transfer) through their windows as the title opens them:
// the prefab from Resources, the game's own scripts, frames from the engine loop.
[Collection("engine")]
public class MenuJobTests : IDisposable
{
	readonly string mOldResources = Environment.GetEnvironmentVariable("GAME_RESOURCES");

	public MenuJobTests()
	{
		Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(TestEnv.Repo, "Resources"));
		TestEnv.Fresh();
		SysManager.InitVar();
		SysManager.sConnectOK = true;
		SysManager.sBackDisable = false;
	}

	public void Dispose()
	{
		Program.Stop();
		Environment.SetEnvironmentVariable("http_proxy", null);
		Environment.SetEnvironmentVariable("GAME_RESOURCES", mOldResources);
	}

	static GameObject Open(string prefab)
	{
		return Open(prefab, null);
	}

	// The window as its owner makes it: instantiated, set up before its Start, then opened.
	static GameObject Open(string prefab, Action<GameObject> setup)
	{
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load("Menu/Prefabs/" + prefab)) as GameObject;
		if (setup != null) setup(go);
		EngineLoop.Run(15);
		return go;
	}

	static UILabel Label(GameObject root, string path)
	{
		return EngineLoop.FindChildNoCreate(root.transform, path).GetComponent<UILabel>();
	}

	static GameObject Child(GameObject root, string path)
	{
		return EngineLoop.FindChildNoCreate(root.transform, path).gameObject;
	}

	// A person of the server stand-in's store, with a transfer code and item counts.
	static Person AddPerson(PersonStore store, int id, string code)
	{
		Person p = new Person();
		p.id = id;
		p.secret_code = code;
		store.persons[id] = p;
		store.next_id = Math.Max(store.next_id, id + 1);
		return p;
	}

	// The NetScript (and the loading spinner) the windows talk to the server through, with the server
	// stand-in started in this process on the persons given.
	static void StartServer(Action<PersonStore> persons)
	{
		string dir = Path.Combine(TestEnv.Dir, "srv");
		PersonStore store = PersonStore.Load(dir);
		persons(store);
		store.Save();
		TestEnv.Serve();
		GameObject sys = new GameObject("net");
		SysManager.sNet = sys.AddComponent<NetScript>();
		SysManager.sLoadIndicator = sys.AddComponent<LoadIndicator>();
	}

	// A slider moves the volume, and the volume comes back from the save after a restart.
	[Fact]
	public void SoundVolumeFromTheSliderIsKeptInTheSave()
	{
		SysManager.sVolumeBGM = 1.0f;
		GameObject win = Open("OptionSoundPrefab");
		UISlider bgm = Child(win, "Panel/bg/BGM/HorizontalSlider").GetComponent<UISlider>();
		Assert.Equal(1.0f, bgm.value);

		bgm.value = 0.25f;
		Assert.Equal(0.25f, SysManager.sVolumeBGM);
		win.GetComponent<WindowSimple>().WindowCanceled();
		EngineLoop.Run(15);
		Assert.True(win.GetComponent<WindowSimple>().IsDead());
		SysManager.SaveVar(false);

		EngineLoop.ResetAll();
		SysManager.InitVar();
		SysManager.LoadVar();
		Assert.Equal(0.25f, SysManager.sVolumeBGM);
	}

	// A Miracle item gives one point and moves the refill clock back an hour; with no heal item the
	// heal button asks to go to the shop instead.
	[Fact]
	public void RecoveryWindowUsesTheMiracleItemAndOffersTheShopWithoutHealItems()
	{
		SysManager.SubActPoint(3);
		DateTime due = SysManager.sActPointTimer;
		SysManager.AddItems(SysManager.eITEMKIND.ITEM_LIFE_1, 1);
		GameObject win = Open("ActRecoveryPrefab", g => g.GetComponent<ActRecover>().SetRecoverKind(ActRecover.eKind.KIND_RCVR_Q__));
		ActRecover ar = win.GetComponent<ActRecover>();
		Assert.Equal("2", Label(win, "Panel/bg/Question/data/now").text);
		Assert.Equal("0", Label(win, "Panel/bg/Question/act/num").text);
		Assert.Equal("1", Label(win, "Panel/bg/Question/act1/num").text);

		ar.PressItemButton();
		EngineLoop.Run(2);
		Assert.Equal(Localization.Get("GO_SHOP_Q"), Label(win, "Panel/bg/Question2/str").text);
		ar.PressQuestion2Button(Child(win, "Panel/bg/Question2/no"));
		EngineLoop.Run(20);
		Assert.True(Child(win, "Panel/bg/Question").activeSelf);

		ar.PressItem1Button();
		EngineLoop.Run(2);
		Assert.Equal(Localization.Get("USE_ITEM_HP"), Label(win, "Panel/bg/Question2/str").text);
		ar.PressQuestion2Button(Child(win, "Panel/bg/Question2/ok"));
		EngineLoop.Run(20);
		Assert.Equal(3, SysManager.sActPoint);
		Assert.Equal(0, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE_1));
		Assert.Equal(due.AddMinutes(-60), SysManager.sActPointTimer);
		Assert.True(Child(win, "Panel/bg/Finished").activeSelf);

		ar.PressFinishedOkButton();
		EngineLoop.Run(30);
		Assert.True(win.GetComponent<WindowSimple>().IsDead());
	}

	// Points come back by themselves while a menu is up, one an hour, counted from the refill clock.
	[Fact]
	public void StaminaRefillsOnePointAnHour()
	{
		PlugRig.StartSys(false);
		SysManager.SubActPoint(4);
		Assert.Equal(1, SysManager.sActPoint);
		GameObject vital = UnityEngine.Object.Instantiate(Resources.Load("Menu/Prefabs/VitalButtonPrefab")) as GameObject;
		EngineLoop.Run(2);
		Assert.Equal("1", Label(vital, "num").text);
		Assert.Matches("^59:5[0-9]$", Label(vital, "time").text);
		Assert.False(Label(vital, "max").enabled);
		Assert.Equal(1, SysManager.sActPoint);

		// An hour and a minute later: one point back.
		SysManager.sActPointTimer = SysManager.sActPointTimer.AddMinutes(-61);
		EngineLoop.Run(1);
		Assert.Equal(2, SysManager.sActPoint);

		// Past the full-refill moment: all five.
		SysManager.sActPointTimer = DateTime.Now.AddMinutes(-1);
		EngineLoop.Run(1);
		Assert.Equal(5, SysManager.sActPoint);
	}

	// A wrong code gives the wrong-code message and keeps the typed text; the right code brings that
	// person's items here and asks to reconnect.
	[Fact]
	public void TakeoverWithAWrongCodeThenTheRightOne()
	{
		StartServer(store =>
		{
			AddPerson(store, 1, "MINE2345");
			AddPerson(store, 2, "THEIRS23").counts["heal_item"] = 3;
		});
		SysManager.sPersonID = 1;
		SysManager.sSecretID = "MINE2345";
		GameObject win = Open("OptionDataPrefab");
		OptionData od = win.GetComponent<OptionData>();
		Assert.True(Child(win, "Panel/bg/Menu").activeSelf);

		od.PressDataInput();
		EngineLoop.Run(3);
		od.PressInputIDButton();
		EngineLoop.Run(1);
		Assert.True(TouchScreenKeyboard.Submit("2"));
		EngineLoop.Run(2);
		od.PressInputCodeButton();
		EngineLoop.Run(1);
		Assert.True(TouchScreenKeyboard.Submit("WRONG999"));
		EngineLoop.Run(2);
		od.PressInputOKButton();
		EngineLoop.RunUntil(() => Child(win, "Panel/bg/disp").activeSelf, 3000);
		Assert.Equal(Localization.Get("OP_DATA10_BAD"), Label(win, "Panel/bg/disp/Label").text);

		od.PressDispOKButton();
		EngineLoop.Run(2);
		Assert.True(Child(win, "Panel/bg/input_q").activeSelf);
		Assert.Equal("WRONG999", Label(win, "Panel/bg/input_q/code_input/str").text);
		od.PressInputCodeButton();
		EngineLoop.Run(1);
		Assert.True(TouchScreenKeyboard.Submit("THEIRS23"));
		EngineLoop.Run(2);
		od.PressInputOKButton();
		EngineLoop.RunUntil(() => Child(win, "Panel/bg/disp").activeSelf, 3000);
		Assert.Equal(Localization.Get("OP_DATA10_OK"), Label(win, "Panel/bg/disp/Label").text);
		Assert.Equal(3, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE__));
		Assert.Equal("THEIRS23", SysManager.sSecretID);
		Assert.Equal(1, win.GetComponent<WindowSimple>().mFree);
	}

	static GameObject OpenShop(ShopMode.eKind kind, ShopMode.eSHOPITEMKIND goods)
	{
		GameObject win = Open("ShopContentsPrefab", g => g.GetComponent<ShopContents>().SetShopDispData(kind, ShopMode.eDISP.DISP_LIST, goods));
		EngineLoop.RunUntil(() => Child(win, "Panel/bg/List/ScrollView/Grid").transform.childCount > 0, 3000);
		EngineLoop.Run(40);
		return win;
	}

	static string Listed(GameObject win)
	{
		string ids = string.Empty;
		foreach (Transform t in Child(win, "Panel/bg/List/ScrollView/Grid").transform) ids += (ids.Length > 0 ? "," : "") + t.name;
		return ids;
	}

	// The items tab lists the goods of its kinds without the one-time goods already owned; the fighters
	// tab lists only the fighters not owned yet.
	[Fact]
	public void ShopListsEachTabWithoutWhatIsOwned()
	{
		StartServer(store =>
		{
			Person me = AddPerson(store, 1, "MINE2345");
			me.counts["advertise_flag"] = 1;
			me.SetCharacter(1);
		});
		SysManager.sPersonID = 1;
		GameObject items = OpenShop(ShopMode.eKind.KIND_ITEM, ShopMode.eSHOPITEMKIND.RECOVERY__ | ShopMode.eSHOPITEMKIND.DOPING____
			| ShopMode.eSHOPITEMKIND.AREAUNLOCK | ShopMode.eSHOPITEMKIND.ETC_______);
		Assert.Equal("2,3,4,5,6,203", Listed(items));
		UnityEngine.Object.Destroy(items);
		EngineLoop.Run(1);

		GameObject recovery = OpenShop(ShopMode.eKind.KIND_ITEM, ShopMode.eSHOPITEMKIND.RECOVERY__);
		Assert.Equal("3,203", Listed(recovery));
		UnityEngine.Object.Destroy(recovery);
		EngineLoop.Run(1);

		GameObject fighters = OpenShop(ShopMode.eKind.KIND_CHAR, ShopMode.eSHOPITEMKIND.CHARACTER_);
		Assert.Equal("1002,1005", Listed(fighters));
	}

	// The first purchase asks the age question; the billing service answers unpaid, so the purchase ends
	// in the error message and nothing is credited.
	[Fact]
	public void FirstPurchaseAsksTheAgeQuestionAndEndsUnpaid()
	{
		StartServer(store => AddPerson(store, 1, "MINE2345"));
		SysManager.sPersonID = 1;
		SysManager.sIAB = new GameObject("iab").AddComponent<IABScript>();
		GameObject win = OpenShop(ShopMode.eKind.KIND_ITEM, ShopMode.eSHOPITEMKIND.RECOVERY__);
		ShopContents shop = win.GetComponent<ShopContents>();

		shop.IconTap(3);
		EngineLoop.Run(3);
		Assert.True(Child(win, "Panel/bg/One").activeSelf);
		shop.PressBuyButton(Child(win, "Panel/bg/One/btn_buy"));
		EngineLoop.Run(3);
		Assert.Equal(Localization.Get("SHOP_OLD_Q"), Label(win, "Panel/bg/Question/str").text);
		shop.PressYesNoButton(Child(win, "Panel/bg/Question/yes"));
		EngineLoop.RunUntil(() => Child(win, "Panel/bg/Finished").activeSelf, 300);
		Assert.Equal(1, SysManager.sBuyOldOk);
		Assert.Equal(Localization.Get("BUY_ERROR"), Label(win, "Panel/bg/Finished/str").text);
		Assert.Equal(0, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE__));
	}

	// A button whose name holds "Eng" picks English; OK switches the language and the labels follow.
	[Fact]
	public void LanguageSwitchesAndTheLabelsFollow()
	{
		SysManager.SetNGUILanguage(0);
		GameObject win = Open("OptionLanguagePrefab");
		Assert.Equal("Bahasa", Label(win, "Panel/bg/title").text);
		OptionLanguage ol = win.GetComponent<OptionLanguage>();
		ol.PressButton(Child(win, "Panel/bg/English"));
		ol.PressOKButton();
		EngineLoop.Run(20);
		Assert.Equal(1, SysManager.sLanguage);
		Assert.Equal("English", Localization.language);
		Assert.Equal("Language", Label(win, "Panel/bg/title").text);
		Assert.True(win.GetComponent<WindowSimple>().IsDead());
	}

	// The quality is taken only by OK; closing with the X keeps the old one.
	[Fact]
	public void QualityIsTakenOnlyByOk()
	{
		GameObject win = Open("OptionQualityPrefab");
		win.GetComponent<OptionQuality>().PressQualityButton(Child(win, "Panel/bg/Low"));
		win.GetComponent<WindowSimple>().WindowCanceled();
		EngineLoop.Run(15);
		Assert.Equal(0, SysManager.sQuality);

		win = Open("OptionQualityPrefab");
		win.GetComponent<OptionQuality>().PressQualityButton(Child(win, "Panel/bg/Low"));
		win.GetComponent<OptionQuality>().PressQualityOKButton();
		EngineLoop.Run(20);
		Assert.Equal(1, SysManager.sQuality);
		Assert.True(win.GetComponent<WindowSimple>().IsDead());
	}

	// Offline, the shop offers to connect; yes restarts the game through the boot.
	[Fact]
	public void OfflineShopOffersToConnectAndYesReboots()
	{
		SysManager.sConnectOK = false;
		SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.MOVE);
		UnityEngine.Object.Instantiate(Resources.Load("Common/Prefabs/UI_FADE"));
		GameObject shop = Open("ShopModePrefab");
		GameObject ask = GameObject.Find("WindowLabelItemPrefab(Clone)");
		Assert.Equal(Localization.Get("NET_ERR2"), Label(ask, "Panel/bg/ScrollView/Label").text);
		Assert.Equal(Localization.Get("CONNECT"), Label(ask, "Panel/bg/item2/0/Label").text);

		ask.GetComponent<WindowLabelItem>().PressItemButton(Child(ask, "Panel/bg/item2/0"));
		EngineLoop.RunUntil(() => SysManager.sRNo[0] == SysManager.eRNO.BOOT, 200);
		Assert.Equal(SysManager.eRNO.BOOT, SysManager.sRNo[0]);
		Assert.True(shop == null);
	}

	// Offline, the data window asks to connect instead of showing its menu; yes closes it to reconnect.
	[Fact]
	public void OfflineDataWindowAsksToConnect()
	{
		SysManager.sConnectOK = false;
		GameObject win = Open("OptionDataPrefab");
		Assert.True(Child(win, "Panel/bg/connect_q").activeSelf);
		Assert.False(Child(win, "Panel/bg/Menu").activeSelf);
		win.GetComponent<OptionData>().PressConnectOKButton();
		EngineLoop.Run(20);
		Assert.True(win.GetComponent<WindowSimple>().IsDead());
		Assert.Equal(1, win.GetComponent<WindowSimple>().mFree);
	}

	// D1: a tap left of a debug menu line's centre steps its value down, right of it up, within the limits.
	[Fact]
	public void DebugMenuStepsByTheSideTapped()
	{
		SysManager.sStageNo = 0;
		DebugMenuManager.Create();
		EngineLoop.Run(2);
		GameObject root = GameObject.Find("DebugMenuRoot");
		root.GetComponent<DebugMenuManager>().OnMenu00_01();
		EngineLoop.Run(2);
		GameObject line = Child(root, "Menu01_03");
		Camera cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI_MIDDLE"));
		Vector3 centre = cam.WorldToScreenPoint(line.transform.parent.position);
		float[] dx = { 50f, 50f, -50f, -50f, -50f };
		int[] stage = { 1, 2, 1, 0, 0 };
		for (int i = 0; i < dx.Length; i++)
		{
			Input.SetFinger(0, new Vector2(centre.x + dx[i], centre.y));
			EngineLoop.Run(1);
			Input.SetFinger(0, null);
			EngineLoop.Run(1);
			line.GetComponent<UIButton>().OnClick();
			Assert.Equal(stage[i], SysManager.sStageNo);
		}
		Assert.Equal("Stage - 1", line.GetComponent<UILabel>().text);
	}
}
