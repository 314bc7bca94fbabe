using System;
using System.IO;
using UnityEngine;
using Xunit;

// The boot from launch to the title against the server stand-in started in this process, the
// history sync, the save text and the download list.
[Collection("engine")]
public class BootTests : IDisposable
{
	public BootTests()
	{
		TestEnv.Fresh();
		TestEnv.UseRepo();
		TestEnv.Serve();
	}

	public void Dispose()
	{
		Program.Stop();
		Settings.Version = "1.1.0";
		Environment.SetEnvironmentVariable("http_proxy", null);
		Environment.SetEnvironmentVariable("GAME_CONTENT", Path.Combine(TestEnv.Repo, "content"));
	}

	// The first scene as the start builds it: a UI camera and the object carrying SysManager, at BOOT.
	static void Launch()
	{
		EngineLoop.ResetAll();
		SoundManager.sSEList.Clear();
		SysManager.SetRNo(SysManager.eRNO.BOOT, SysManager.eRNO.INIT);
		NGUITools.CreateUI(false, LayerMask.NameToLayer("UI_MIDDLE"));
		EngineLoop.CreatePlaceholder("SysManager").AddComponent<SysManager>();
	}

	// Runs the boot until the title waits for input, closing each window that opens on the way (the daily
	// news, the new-version quality window) with its X as a player would.
	internal static Title BootToTitle()
	{
		Title title = null;
		bool idle = EngineLoop.RunUntil(() =>
		{
			WindowSimple w = UnityEngine.Object.FindObjectOfType(typeof(WindowSimple)) as WindowSimple;
			if (w != null && w.GetEnable()) w.WindowCanceled();
			title = UnityEngine.Object.FindObjectOfType(typeof(Title)) as Title;
			return title != null && !EngineLoop.FindChildNoCreate(title.transform, "HitBan").gameObject.activeSelf;
		}, 3000);
		Assert.True(idle, "title not reached; boot at " + BootManager.sRNo[0] + "/" + BootManager.sRNo[1]
			+ ", last script exception: " + EngineLoop.LastException);
		return title;
	}

	static BootManager Boot()
	{
		return UnityEngine.Object.FindObjectOfType(typeof(BootManager)) as BootManager;
	}

	static string DialogText()
	{
		return EngineLoop.FindChildNoCreate(Boot().transform, "Dialog/text").GetComponent<UILabel>().text;
	}

	// A new user goes through version, time, event list, new person, downloads, daily login and history
	// to the title; a second start keeps the same person and loads the saved download list.
	[Fact]
	public void NewUserBootsToTheTitleAndASecondStartKeepsThePerson()
	{
		Launch();
		Title title = BootToTitle();

		Assert.True(SysManager.sConnectOK);
		Assert.StartsWith("http://127.0.0.1:" + Settings.Port + "/", DLManager.sServer);
		Assert.True(Math.Abs((SysManager.sNet.mServerDateTime - DateTime.UtcNow).TotalMinutes) < 2);
		Assert.True(SysManager.sPersonID > 0);
		Assert.False(string.IsNullOrEmpty(SysManager.sSecretID));
		Assert.Equal(SysManager.sPersonID.ToString("D9"),
			EngineLoop.FindChildNoCreate(title.transform, "Title/userid/id").GetComponent<UILabel>().text);
		// Every listed bundle was downloaded.
		int keys = 0;
		foreach (string g in Directory.GetDirectories(Path.Combine(TestEnv.Repo, "content"))) keys += Directory.GetDirectories(g).Length;
		Assert.Equal(keys, DLManager.sDLList.Count);
		foreach (DLList d in DLManager.sDLList.Values) Assert.Equal(DLSTAT.LOADED, d.stat);
		Assert.Equal(DLManager.sDLVer, LocalSaveLoadScript.Load("dlver"));

		int person = SysManager.sPersonID;
		SysManager.sPersonID = -1;
		Launch();
		BootToTitle();
		Assert.Equal(person, SysManager.sPersonID);
	}

	// D2: the selector's First URL, Server and DL Server choices carry the boot's requests (version, person/, the
	// download list) to those URLs, and the boot reaches the title.
	[Fact]
	public void LoginServerChoicesCarryTheBootsRequests()
	{
		TextWriter console = Console.Out;
		StringWriter seen = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(seen));
		try
		{
			Launch();
			SysManager.SetRNo(SysManager.eRNO.LOGIN, SysManager.eRNO.INIT);
			EngineLoop.Run(2);
			LoginMenuManager menu = UnityEngine.Object.FindObjectOfType(typeof(LoginMenuManager)) as LoginMenuManager;
			// A finger right of the labels' centre: each click steps its choice on by one.
			Input.SetFinger(0, new Vector2(Screen.width - 1, Screen.height / 2));
			EngineLoop.Tick();
			Input.SetFinger(0, null);
			foreach (string n in new string[] { "Menu00_01", "Menu00_02", "Menu00_02", "Menu00_03", "Menu00_03", "Menu00_00" })
				Part(menu, n).GetComponent<UIButton>().OnClick();
			BootToTitle();
		}
		finally
		{
			Console.SetOut(console);
			LoginMenuManager.FirstURLName = LoginMenuManager.BaseServerName = LoginMenuManager.DlServerName = "default";
		}
		Assert.Contains("POST http://app.service.example/version/ ", seen.ToString());
		Assert.Contains("POST http://stage.service.example/person/ ", seen.ToString());
		Assert.Contains("GET http://stage.service.example/Develop/DLList0a.txt" + Environment.NewLine, seen.ToString());
	}

	// A list that lacks a bundle the menu opens: boot loads what is listed, then the menu's asset load fails
	// (ResourcesOpen gives ERROR) and no screen is built.
	[Fact]
	public void AListWithoutTheIconAtlasStopsTheMenuLoad()
	{
		string copy = Path.Combine(TestEnv.Dir, "content");
		foreach (string dir in Directory.GetDirectories(Path.Combine(TestEnv.Repo, "content"), "*", SearchOption.AllDirectories))
		{
			if (dir.Contains("PlIconAtlas")) continue;
			Directory.CreateDirectory(dir.Replace(Path.Combine(TestEnv.Repo, "content"), copy));
			foreach (string f in Directory.GetFiles(dir)) File.Copy(f, Path.Combine(dir.Replace(Path.Combine(TestEnv.Repo, "content"), copy), Path.GetFileName(f)));
		}
		Environment.SetEnvironmentVariable("GAME_CONTENT", copy);
		Launch();
		MenuManager menu = null;
		Assert.True(EngineLoop.RunUntil(() =>
		{
			WindowSimple w = UnityEngine.Object.FindObjectOfType(typeof(WindowSimple)) as WindowSimple;
			if (w != null && w.GetEnable()) w.WindowCanceled();
			menu = UnityEngine.Object.FindObjectOfType(typeof(MenuManager)) as MenuManager;
			return menu != null && menu.GetAssetError();
		}, 3000), "boot at " + BootManager.sRNo[0] + "/" + BootManager.sRNo[1] + " " + SysManager.sRNo[0] + " " + EngineLoop.LastException);
		Assert.Equal(DLSTAT.ERROR, DLManager.ResourcesOpen("Menu/PlIconAtlas"));
		foreach (DLList d in DLManager.sDLList.Values) Assert.Equal(DLSTAT.LOADED, d.stat);
		EngineLoop.Run(30);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(Title)));
	}

	// Item deltas go up with the history sync and are cleared in the save too; after a restart's LoadVar a
	// later sync brings the server's count back (and does not send them twice).
	[Fact]
	public void HistorySendsItemDeltasThatALaterSyncReturns()
	{
		Launch();
		SysManager.SetRNo(SysManager.eRNO.BOOT, SysManager.eRNO.MENU);
		EngineLoop.Tick();
		SysManager.AddItems(SysManager.eITEMKIND.ITEM_LIFE__, 3);
		SysManager.SubItems(SysManager.eITEMKIND.ITEM_LIFE__, 1);
		SysManager.SaveVar();

		SysManager.sNet.HistoryClear();
		Assert.True(EngineLoop.RunUntil(() => SysManager.sNet.HistoryProc(), 600));
		Assert.Equal(NetScript.eERROR.NONE, SysManager.sNet.GetErrorCode());
		Assert.True(SysManager.sPersonID > 0);
		SysManager.LoadVar();
		Assert.Equal(0, SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_LIFE__]);
		Assert.Equal(0, SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_LIFE__]);

		SysManager.sItems[(int)SysManager.eITEMKIND.ITEM_LIFE__] = 0;
		SysManager.sNet.HistoryClear();
		Assert.True(EngineLoop.RunUntil(() => SysManager.sNet.HistoryProc(), 600));
		Assert.Equal(2, SysManager.sItems[(int)SysManager.eITEMKIND.ITEM_LIFE__]);
	}

	// The save text MakeSaveVar writes is read back by LoadVar, key for key.
	[Fact]
	public void SaveTextReadsBack()
	{
		SysManager.InitVar();
		SysManager.sPersonID = 42;
		SysManager.sSecretID = "CODE42";
		SysManager.sLanguage = 1;
		SysManager.sVolumeBGM = 0.25f;
		SysManager.sTotalWin = 7;
		SysManager.sVer = "1.1.0";
		SysManager.sItems[(int)SysManager.eITEMKIND.ITEM_LIFE__] = 3;
		SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_ATK_0_] = 2;
		SysManager.sAreaData[2].mStage[0] = 6;
		SysManager.sAreaData[2].mEx = 5;
		SysManager.sAreaData[1].mLockFriends[0] = "friend1";
		string text = "";
		SysManager.MakeSaveVar(ref text);
		LocalSaveLoadScript.Save("system", text);

		SysManager.InitVar();
		SysManager.InitAddItems();
		SysManager.LoadVar();
		Assert.Equal(42, SysManager.sPersonID);
		Assert.Equal("CODE42", SysManager.sSecretID);
		Assert.Equal(1, SysManager.sLanguage);
		Assert.Equal(0.25f, SysManager.sVolumeBGM);
		Assert.Equal(7, SysManager.sTotalWin);
		Assert.Equal("1.1.0", SysManager.sVer);
		Assert.Equal(3, SysManager.sItems[(int)SysManager.eITEMKIND.ITEM_LIFE__]);
		Assert.Equal(2, SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_ATK_0_]);
		Assert.Equal(6u, SysManager.sAreaData[2].mStage[0]);
		Assert.Equal(5u, SysManager.sAreaData[2].mEx);
		Assert.Equal("friend1", SysManager.sAreaData[1].mLockFriends[0]);
	}

	// A server that wants a newer version stops the boot at VER_ERR; a tap opens the store page and the
	// boot stays there.
	[Fact]
	public void AnOlderVersionShowsVerErrAndATapOpensTheStore()
	{
		Settings.Version = "9.9.9";
		Launch();
		Assert.True(EngineLoop.RunUntil(() => Boot() != null && DialogText() == Localization.Get("VER_ERR"), 900));
		GameObject dialog = EngineLoop.FindChildNoCreate(Boot().transform, "Dialog").gameObject;
		// The dialog's opening tween has played to its end.
		Assert.Equal(Vector3.one, dialog.transform.localScale);
		Assert.False(dialog.GetComponent<UITweener>().enabled);
		dialog.GetComponent<UIEventTrigger>().OnClick();
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.lastOpenedURL);
		EngineLoop.Run(60);
		Assert.Equal(BootManager.eRNO.VERSION, BootManager.sRNo[0]);
		Assert.Equal(BootManager.eRNO.ERROR2, BootManager.sRNo[1]);
	}

	static GameObject Part(Component c, string path)
	{
		return EngineLoop.FindChildNoCreate(c.transform, path).gameObject;
	}

	static bool Idle(Title title)
	{
		return !Part(title, "HitBan").activeSelf;
	}

	// The question window the title opens, answered with its button 0 (yes) or 1 (no).
	internal static void Answer(int button)
	{
		WindowLabelItem item = null;
		Assert.True(EngineLoop.RunUntil(() =>
		{
			item = UnityEngine.Object.FindObjectOfType(typeof(WindowLabelItem)) as WindowLabelItem;
			return item != null && item.GetComponent<WindowSimple>().GetEnable();
		}, 120));
		item.PressItemButton(Part(item, "Panel/bg/item2/" + button));
	}

	internal static string Question()
	{
		WindowLabelItem item = UnityEngine.Object.FindObjectOfType(typeof(WindowLabelItem)) as WindowLabelItem;
		return item == null ? null : Part(item, "Panel/bg/ScrollView/Label").GetComponent<UILabel>().text;
	}

	// The title's info button asks the server for the notice page and shows it in the web view; X closes it.
	[Fact]
	public void InfoShowsTheNoticePage()
	{
		Launch();
		Title title = BootToTitle();
		title.PressChangeButton(Part(title, "Title/info"));
		WebViewDisp page = null;
		Assert.True(EngineLoop.RunUntil(() => (page = UnityEngine.Object.FindObjectOfType(typeof(WebViewDisp)) as WebViewDisp) != null, 120));
		Assert.StartsWith("http://127.0.0.1:" + Settings.Port + "/notice.html", SysManager.sInfoURL);
		Assert.True(EngineLoop.RunUntil(() => page.GetComponent<WindowSimple>().GetEnable(), 60));
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(WebViewObject)));
		page.GetComponent<WindowSimple>().WindowCanceled();
		Assert.True(EngineLoop.RunUntil(() => Idle(title), 120));
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(WebViewObject)));
	}

	// The back key asks whether to quit; no stays, yes ends the program.
	[Fact]
	public void BackKeyAsksAndYesQuits()
	{
		Launch();
		Title title = BootToTitle();
		Input.PressKey("Escape");
		Answer(1);
		Assert.True(EngineLoop.RunUntil(() => Idle(title), 120));
		Assert.False(EngineLoop.QuitRequested);

		Input.PressKey("Escape");
		EngineLoop.RunUntil(() => Question() != null, 30);
		Assert.Equal(Localization.Get("EXIT_Q"), Question());
		Answer(0);
		EngineLoop.RunUntil(() => EngineLoop.QuitRequested, 120);
		Assert.True(EngineLoop.QuitRequested);
	}

	// The web button asks first; only yes opens the FAQ page in the browser.
	[Fact]
	public void WebAsksBeforeOpeningTheFaq()
	{
		Launch();
		Title title = BootToTitle();
		title.PressChangeButton(Part(title, "Title/web"));
		EngineLoop.RunUntil(() => Question() != null, 30);
		Assert.Equal(Localization.Get("OPEN_BRS_Q"), Question());
		Answer(1);
		Assert.True(EngineLoop.RunUntil(() => Idle(title), 120));
		Assert.Null(Application.lastOpenedURL);

		title.PressChangeButton(Part(title, "Title/web"));
		Answer(0);
		Assert.True(EngineLoop.RunUntil(() => Application.lastOpenedURL != null, 120));
		Assert.Equal("http://support.example/contact/faq_list/1707", Application.lastOpenedURL);
	}

	// The Facebook button signs in, then out, and its caption follows; while the SDK has not finished its
	// start the press does nothing.
	[Fact]
	public void FacebookButtonSignsInAndOut()
	{
		Launch();
		Title title = BootToTitle();
		GameObject face = Part(title, "Title/facebook");
		if (FB.IsLoggedIn) FB.Logout();

		title.PressChangeButton(face);
		Assert.True(EngineLoop.RunUntil(() => FB.IsLoggedIn && Idle(title), 120));
		EngineLoop.Run(1);
		Assert.True(Part(face.transform, "frame/str2").activeSelf);
		Assert.False(Part(face.transform, "frame/str").activeSelf);

		title.PressChangeButton(face);
		Assert.True(EngineLoop.RunUntil(() => !FB.IsLoggedIn && Idle(title), 120));
		EngineLoop.Run(1);
		Assert.True(Part(face.transform, "frame/str").activeSelf);

		// Before FB.Init has answered (as on a slow start), the press returns to the title without signing in.
		typeof(FacebookManager).GetField("_isInit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.SetValue(FacebookManager.Instance, false);
		title.PressChangeButton(face);
		EngineLoop.Run(30);
		Assert.True(Idle(title));
		Assert.False(FB.IsLoggedIn);
	}
}
