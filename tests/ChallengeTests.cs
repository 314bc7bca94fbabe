using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The challenge map as a player reaches it (boot to the title against the server stand-in in this
// process, mode select, area select, map of area 1 = Menu/Prefabs/Challenge/a1), a stage's details, CharSel and
// the fight scene, then the result driven through the fight's own RESULT step (GameManager.GameChallengeResult:
// the fight itself is not played out here), DemoGame and ChallengeMode's post-battle steps.
// Map a1: keys 1, 2 standard, 3 challenge, 4 lock (needs 1 EX goal), 1000 boss (needs 2 EX goals, prize items
// 7 x3, 4 x1, 5 x1); EX goals 0 combo, 1 time left >= 30 s, 2 perfect, 3 fight as fighter 0.
[Collection("engine")]
public class ChallengeTests : IDisposable
{
	public ChallengeTests()
	{
		TestEnv.Fresh();
		TestEnv.UseRepo();
		TestEnv.Serve();
	}

	public void Dispose()
	{
		FB.Logout();
		Program.Stop();
		Environment.SetEnvironmentVariable("http_proxy", null);
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	static GameObject Child(Component c, string path)
	{
		Transform t = EngineLoop.FindChildNoCreate(c.transform, path);
		Assert.True(t != null, "no " + path + " under " + c.name);
		return t.gameObject;
	}

	static string Text(Component c, string path)
	{
		return Child(c, path).GetComponent<UILabel>().text;
	}

	static void Until(Func<bool> done, string what)
	{
		Assert.True(EngineLoop.RunUntil(done, 3000), what + "; last script exception: " + EngineLoop.LastException);
	}

	// The button NGUI passes to a handler: an object so named.
	static GameObject Button(string name)
	{
		return new GameObject(name);
	}

	// Launch, boot to the idle title (closing the news and quality windows with their X), then Play.
	static void BootToModeSelect()
	{
		SoundManager.sSEList.Clear();
		SysManager.SetRNo(SysManager.eRNO.BOOT, SysManager.eRNO.INIT);
		NGUITools.CreateUI(false, LayerMask.NameToLayer("UI_MIDDLE"));
		EngineLoop.CreatePlaceholder("SysManager").AddComponent<SysManager>();
		Title title = null;
		Until(() =>
		{
			WindowSimple w = Find<WindowSimple>();
			if (w != null && w.GetEnable()) w.WindowCanceled();
			title = Find<Title>();
			return title != null && !Child(title, "HitBan").activeSelf;
		}, "title not reached");
		title.PressChangeButton(Button("play"));
		EngineLoop.Run(10);
	}

	// Mode select -> Challenge (or Event) -> the notice -> area `area` (0-based) -> its map, idle.
	static ChallengeMode ToMap(int area, string mode = "challenge")
	{
		Title title = Find<Title>();
		GameObject chall = Button(mode);
		Until(() =>
		{
			if (Find<ChallengeMode>() != null) return true;
			title.PressModeSelectButton(chall);
			return false;
		}, "challenge not opened");
		Until(() => CloseWindow<WindowLabel>(), "no notice");
		ChallengeAreaSelect sel = null;
		Until(() => (sel = Find<ChallengeAreaSelect>()) != null && sel.GetComponent<WindowSimple>().GetEnable(), "no area select");
		Child(sel, "Panel/bg/ScrollView/Grid/" + area).GetComponent<UIEventTrigger>().OnClick();
		ChallengeMode cm = Find<ChallengeMode>();
		Until(() => MapIdle(cm, area), "map not idle");
		return cm;
	}

	static bool MapIdle(ChallengeMode cm, int area)
	{
		return cm != null && EngineLoop.FindChildNoCreate(cm.transform, "Camera/Challenge/area" + (area + 1)) != null
			&& !Child(cm, "Camera/hit_ban").activeSelf;
	}

	static bool CloseWindow<T>() where T : WindowSimple
	{
		T w = Find<T>();
		if (w == null || !w.GetEnable()) return false;
		w.WindowCanceled();
		return true;
	}

	static void TapGrid(ChallengeMode cm, int key, int area = 0)
	{
		Child(cm, "Camera/Challenge/area" + (area + 1) + "/" + key).GetComponent<UIEventTrigger>().OnClick();
	}

	// A tap on the stage and its details window open.
	static ChallengeContentsDisp Details(ChallengeMode cm, int key)
	{
		TapGrid(cm, key);
		ChallengeContentsDisp d = null;
		Until(() => (d = Find<ChallengeContentsDisp>()) != null && !Child(d, "Panel/hit_ban").activeSelf, "no details");
		return d;
	}

	// Start on the details, fighter 0 on CharSel, and the fight scene up to its MOVE step.
	static void StartFight(ChallengeContentsDisp d)
	{
		d.PressStartButton();
		GameObject fighter = Button("0");
		Until(() =>
		{
			if (SysManager.sRNo[0] == SysManager.eRNO.GAME) return true;
			CharSel cs = Find<CharSel>();
			if (cs != null) cs.PressCharButton(fighter);
			return false;
		}, "no fight");
		Until(() => Find<GameManager>() != null, "no fight scene");
		EngineLoop.Run(2);
		Until(() => GameManager.sRNo[0] == GameManager.eRNO.MOVE, "fight not running");
	}

	// The fight ends with `result` (seconds left on the clock): the fight's RESULT step runs
	// GameChallengeResult and leaves for DemoGame's challenge result.
	static DemoGame EndFight(SysManager.eRESULT result, int secondsLeft, Action prize = null)
	{
		SysManager.sResult = result;
		GameManager.sWinLose = (result == SysManager.eRESULT.WIN1P) ? GameManager.eWINLOSE.WIN1P : GameManager.eWINLOSE.WIN2P;
		GameManager.sClrHit = 0;
		SysManager.sGameTime = secondsLeft * 30;
		GameManager.SetRNo(GameManager.eRNO.RESULT, GameManager.eRNO.INIT);
		prize?.Invoke();
		DemoGame demo = null;
		Until(() => (demo = Find<DemoGame>()) != null && !Child(demo, "Panel/hit_ban").activeSelf, "no result screen");
		Assert.Equal(MenuManager.eMENUUI.MENU_RESULT_C_, SysManager.sUINo);
		return demo;
	}

	// Area `area` (0-based) as left by earlier wins: stages 1-`reached` reached, those before it cleared,
	// tutorial done.
	static void Progress(int reached, uint area = 0)
	{
		SysManager.sTutoFlag = SysManager.TUTO_FINISH;
		for (uint k = 1; k <= reached; k++)
		{
			SysManager.SetAreaStageAdvance(area, k);
			if (k < reached) SysManager.SetClearAreaStage(area, k);
		}
	}

	// A win on the challenge stage goes through the result screen to the map's reward steps: the
	// stage is cleared, the EX goals met (time left, fighter) are set and listed, the next (lock) grid is reached
	// and the boss needing 2 EX goals opens; the map is usable again afterwards.
	[Fact]
	public void ChallengeStageWinSetsClearAndExBitsAndOpensTheNextGrid()
	{
		BootToModeSelect();
		Progress(3);
		ChallengeMode cm = ToMap(0);
		Assert.Equal("cha_Lamp_no", Child(cm, "Camera/Challenge/ex_list/bg/ScrollView/Grid/1/ball").GetComponent<UISprite>().spriteName);
		Assert.Equal(0u, SysManager.GetAreaStageAdvance(0, 4));
		Assert.DoesNotContain(Child(cm, "Camera/Challenge/area1/4").GetComponents<UIEventTrigger>(), t => t.onClick.Count > 0);

		ChallengeContentsDisp d = Details(cm, 3);
		Assert.Equal("-1", Text(d, "Panel/bg/Contents/start/ball/act_num"));
		Assert.Contains(Localization.Get("TIME_DISP").Replace("#", "60"), Text(d, "Panel/bg/Contents/detail"));
		StartFight(d);
		Assert.Equal(4, SysManager.sActPoint);

		DemoGame demo = EndFight(SysManager.eRESULT.WIN1P, 40);
		Assert.Equal(Localization.Get("RESULT_CLEAR"), Text(demo, "Panel/Result/title"));
		demo.PressOkButton();

		ChallengeExClearDisp ex = null;
		Until(() => (ex = Find<ChallengeExClearDisp>()) != null && ex.GetComponent<WindowSimple>().GetEnable(), "no EX clear list");
		Assert.Equal(MenuManager.eMENUUI.MENU_CHLNG_NXT, Find<MenuManager>().GetNowMenuID());
		Assert.Equal(2, Child(ex, "Panel/bg/ScrollView/Grid").transform.childCount);
		Assert.Equal("cha_Lamp", Child(ex, "Panel/bg/ScrollView/Grid/0/ball").GetComponent<UISprite>().spriteName);
		Assert.Equal(0xAu, SysManager.GetExAdvance(0));
		ex.GetComponent<WindowSimple>().WindowCanceled();
		cm = Find<ChallengeMode>();
		Until(() => MapIdle(cm, 0), "map not usable after the rewards");

		Assert.NotEqual(0u, SysManager.GetClearAreaStage(0, 3));
		Assert.NotEqual(0u, SysManager.GetAreaStageAdvance(0, 4));
		Assert.NotEqual(0u, SysManager.GetBossAdvance(0, 0));
		Assert.Equal("cha_BossPiece_On", Child(cm, "Camera/Challenge/area1/1000").GetComponent<UISprite>().spriteName);
		Assert.Equal("cha_Lamp", Child(cm, "Camera/Challenge/ex_list/bg/ScrollView/Grid/1/ball").GetComponent<UISprite>().spriteName);
		// The lock grid now takes taps.
		Assert.Contains(Child(cm, "Camera/Challenge/area1/4").GetComponents<UIEventTrigger>(), t => t.onClick.Count == 1);
	}

	// A lost fight shows the failed result and goes back to the map; nothing is cleared, the action
	// point the start cost stays spent.
	[Fact]
	public void LostStageReturnsToTheMapWithoutClearing()
	{
		BootToModeSelect();
		Progress(1);
		ChallengeMode cm = ToMap(0);
		StartFight(Details(cm, 1));

		DemoGame demo = EndFight(SysManager.eRESULT.WIN2P, 0);
		Assert.Equal(Localization.Get("RESULT_FAILED"), Text(demo, "Panel/Result/title"));
		demo.PressOkButton();
		Until(() => Find<MenuManager>().GetNowMenuID() == MenuManager.eMENUUI.MENU_CHLNG_MAP && MapIdle(Find<ChallengeMode>(), 0), "not back on the map");
		Assert.Equal(0u, SysManager.GetClearAreaStage(0, 1));
		Assert.Equal(0u, SysManager.GetAreaStageAdvance(0, 2));
		Assert.Equal(4, SysManager.sActPoint);
	}

	// With too few action points Start opens the recovery window (no life) instead of the fight.
	[Fact]
	public void TooFewActionPointsOpenTheRecoveryWindow()
	{
		BootToModeSelect();
		Progress(1);
		ChallengeMode cm = ToMap(0);
		SysManager.SubActPoint(SysManager.sActPoint);
		Details(cm, 1).PressStartButton();

		ActRecover rec = null;
		Until(() => (rec = Find<ActRecover>()) != null && rec.GetComponent<WindowSimple>().GetEnable(), "no recovery window");
		Assert.Equal(Localization.Get("NO_LIFE"), Text(rec, "Panel/bg/Question/str"));
		Assert.Null(Find<CharSel>());
		rec.GetComponent<WindowSimple>().WindowCanceled();
		Until(() => MapIdle(cm, 0), "map not back");
		Assert.Equal(SysManager.eRNO.MENU, SysManager.sRNo[0]);
		Assert.Null(Find<CharSel>());
	}

	// Lock window up to its opened panel: the unlock press, the item question when one is asked, OK.
	static void OpenLock(ChallengeMode cm, bool viaItem, int area = 0, string opened = "AREA_OPEN")
	{
		TapGrid(cm, 4, area);
		ChallengeLockDisp lk = null;
		Until(() => (lk = Find<ChallengeLockDisp>()) != null && !Child(lk, "Panel/hit_ban").activeSelf, "no lock window");
		lk.PressUnlockButton();
		if (viaItem)
		{
			Until(() => Child(lk, "Panel/bg/Question").activeSelf && !Child(lk, "Panel/hit_ban").activeSelf, "no item question");
			Assert.Equal(Localization.Get("USE_ITEM_UNLOCK"), Text(lk, "Panel/bg/Question/title"));
			lk.PressOkButton();
		}
		Until(() => Child(lk, "Panel/bg/Opened").activeSelf && !Child(lk, "Panel/hit_ban").activeSelf, "lock not opened");
		Assert.Equal(Localization.Get(opened), Text(lk, "Panel/bg/Opened/title"));
		lk.PressFinishOkButton();
		Until(() => MapIdle(cm, area), "map not back");
	}

	static void AssertArea2Open()
	{
		Assert.NotEqual(0u, SysManager.GetClearAreaStage(0, 4));
		Assert.NotEqual(0u, SysManager.GetAreaAdvance(1, 0));
		Assert.NotEqual(0, SysManager.GetUnlockFlag(0));
	}

	// With the lock's EX goals met, Unlock opens the next area at once.
	[Fact]
	public void LockOpensWithEnoughExGoals()
	{
		BootToModeSelect();
		Progress(4);
		SysManager.SetExAdvance(0, 1);
		ChallengeMode cm = ToMap(0);
		OpenLock(cm, false);
		AssertArea2Open();
	}

	// Area 2's lock needs its 4 EX goals; with the one a first pass meets and no help, Unlock only plays the
	// no-good sound; with an Unlock item it asks, uses the item and opens the next area.
	[Fact]
	public void LockOpensWithTheUnlockItemAndUsesIt()
	{
		BootToModeSelect();
		Progress(4, 1);
		SysManager.SetExAdvance(1, 1);
		ChallengeMode cm = ToMap(1);
		TapGrid(cm, 4, 1);
		ChallengeLockDisp lk = null;
		Until(() => (lk = Find<ChallengeLockDisp>()) != null && !Child(lk, "Panel/hit_ban").activeSelf, "no lock window");
		lk.PressUnlockButton();
		EngineLoop.Run(30);
		Assert.True(Child(lk, "Panel/bg/Contents").activeSelf);
		Assert.False(Child(lk, "Panel/bg/Opened").activeSelf);
		lk.GetComponent<WindowSimple>().WindowCanceled();
		Until(() => MapIdle(cm, 1), "map not back");
		Assert.Equal(0u, SysManager.GetAreaAdvance(2, 0));

		SysManager.AddItems(SysManager.eITEMKIND.ITEM_UNLOCK, 1);
		OpenLock(cm, true, 1);
		Assert.NotEqual(0u, SysManager.GetAreaAdvance(2, 0));
		Assert.Equal(0, SysManager.GetItems(SysManager.eITEMKIND.ITEM_UNLOCK));
	}

	// Three friends' UNLOCK requests for the area (facebook.json) are taken on map entry and open the lock;
	// the requests are deleted.
	[Fact]
	public void LockOpensWithThreeFriendsHelp()
	{
		string req = "{\"id\":\"r#\",\"message\":\"0\",\"data\":\"{\\\"type\\\":0}\",\"from\":{\"id\":\"f#\",\"name\":\"F#\"},"
			+ "\"created_time\":\"2024-01-01T00:00:00+0000\"}";
		File.WriteAllText(Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "facebook.json"),
			"{\"apprequests\":[" + req.Replace("#", "1") + "," + req.Replace("#", "2") + "," + req.Replace("#", "3") + "]}");
		BootToModeSelect();
		FacebookManager.Instance.Login();
		EngineLoop.Run(5);
		Progress(4);
		ChallengeMode cm = ToMap(0);
		Assert.Equal("f3", SysManager.GetLockHelpFriend(0, 2));
		OpenLock(cm, false);
		AssertArea2Open();
		Assert.DoesNotContain("\"r1\"", File.ReadAllText(Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "facebook.json")));
	}

	// The first win on the boss grants its prize items; a second win grants nothing.
	[Fact]
	public void BossGrantsItsPrizeOnTheFirstWinOnly()
	{
		BootToModeSelect();
		Progress(4);
		SysManager.SetExAdvance(0, 1);
		SysManager.SetExAdvance(0, 3);
		ChallengeMode cm = ToMap(0);
		int miracle = SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE_1);
		int atk = SysManager.GetItems(SysManager.eITEMKIND.ITEM_ATK_0_);

		ChallengeContentsDisp d = Details(cm, 1000);
		Assert.Equal(Localization.Get("PRIZE_ITEM"), Text(d, "Panel/bg/Contents/get"));
		StartFight(d);
		EndFight(SysManager.eRESULT.WIN1P, 10).PressOkButton();
		ChallengeGetItemDisp got = null;
		Until(() => (got = Find<ChallengeGetItemDisp>()) != null && got.GetComponent<WindowSimple>().GetEnable(), "no prize window");
		Assert.Equal(3, Child(got, "Panel/bg/ScrollView/Grid").transform.childCount);
		Assert.Equal(miracle + 3, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE_1));
		Assert.Equal(atk + 1, SysManager.GetItems(SysManager.eITEMKIND.ITEM_ATK_0_));
		Assert.NotEqual(0u, SysManager.GetClearBoss(0, 0));
		got.GetComponent<WindowSimple>().WindowCanceled();
		cm = Find<ChallengeMode>();
		Until(() => MapIdle(cm, 0), "map not usable after the prize");
		// The prize went to the server with the history sync and came back.
		Assert.Equal(atk + 1, SysManager.GetItems(SysManager.eITEMKIND.ITEM_ATK_0_));

		d = Details(cm, 1000);
		Assert.Equal(string.Empty, Text(d, "Panel/bg/Contents/get"));
		StartFight(d);
		EndFight(SysManager.eRESULT.WIN1P, 10).PressOkButton();
		Until(() => MapIdle(Find<ChallengeMode>(), 0), "map not back after the second win");
		Assert.Null(Find<ChallengeGetItemDisp>());
		Assert.Equal(miracle + 3, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE_1));
	}

	// The lock of the last area (14) opens to "last area"; tapping it again only says so, and the map
	// stays on area 14.
	[Fact]
	public void LastAreaLockLeadsNowhereFurther()
	{
		BootToModeSelect();
		Progress(4, 13);
		for (uint i = 0; i < 4; i++) SysManager.SetExAdvance(13, i);
		ChallengeMode cm = ToMap(13);
		OpenLock(cm, false, 13, "AREA_OPEN_STOP");
		Assert.NotEqual(0u, SysManager.GetClearAreaStage(13, 4));

		TapGrid(cm, 4, 13);
		WindowLabel w = null;
		Until(() => (w = Find<WindowLabel>()) != null && w.GetEnable(), "no notice");
		Assert.Equal(Localization.Get("AREA_OPEN_STOP"), Text(w, "Panel/bg/ScrollView/Label"));
		w.WindowCanceled();
		Until(() => MapIdle(cm, 13), "map not back");
		Assert.Equal(13, SysManager.sChallengeAreaNo);
		Assert.Null(Find<ChallengeLockDisp>());
	}

	// A running event in the server's event file, stage 1 against the enemy entry `enemy`; the Event button, its
	// notice and its map (Event2/a1), idle.
	static ChallengeMode ToEventMap(string enemy)
	{
		File.WriteAllText(Path.Combine(TestEnv.Dir, "srv", "event.json"),
			"{\"Event_List\":[{\"event_id\":1,\"event_type\":1,\"event_start_time\":\"2020-01-01 00:00:00\","
			+ "\"event_end_time\":\"2099-12-31 23:59:59\",\"event_title\":\"Cup\",\"event_body\":\"Beat them all.\"}],"
			+ "\"Mass_Detail\":{\"1\":{\"use_action_point\":2,\"clear_conditions\":16414,\"clear_parameters\":30,\"time_limit\":60}},"
			+ "\"Character_Detail\":{\"1\":" + enemy + "}}");
		BootToModeSelect();
		Title title = Find<Title>();
		Until(() => Child(title, "ModeSel/Main/event").activeSelf, "no event button");
		Title t = title;
		GameObject ev = Button("event");
		Until(() =>
		{
			if (Find<ChallengeMode>() != null) return true;
			t.PressModeSelectButton(ev);
			return false;
		}, "event not opened");
		WindowLabel notice = null;
		Until(() => (notice = Find<WindowLabel>()) != null && notice.GetEnable(), "no notice");
		Assert.Equal("Beat them all.", Text(notice, "Panel/bg/ScrollView/Label"));
		Assert.Equal(SysManager.eGAMESUBMODE.CHALLENGE_EVENT, SysManager.sGameSubMode);
		notice.WindowCanceled();
		ChallengeAreaSelect sel = null;
		Until(() => (sel = Find<ChallengeAreaSelect>()) != null && sel.GetComponent<WindowSimple>().GetEnable(), "no area select");
		Child(sel, "Panel/bg/ScrollView/Grid/0").GetComponent<UIEventTrigger>().OnClick();
		ChallengeMode cm = Find<ChallengeMode>();
		Until(() => MapIdle(cm, 0), "event map not idle");
		return cm;
	}

	// With a running event in the server's event file the Event button shows; its map asks the server for a
	// stage's rule, time and cost, and the fight is against the event's fighter.
	[Fact]
	public void RunningEventShowsItsMapServerDetailsAndFight()
	{
		ChallengeMode cm = ToEventMap("{\"character_type\":15}");
		Assert.Equal("Cup", Text(cm, "Camera/Challenge/event_info/title"));

		ChallengeContentsDisp d = Details(cm, 1);
		Assert.Equal("-2", Text(d, "Panel/bg/Contents/start/ball/act_num"));
		Assert.Equal(Localization.Get("CLG_REST_TIME").Replace("#", "30") + "\n" + Localization.Get("TIME_DISP").Replace("#", "60"),
			Text(d, "Panel/bg/Contents/detail"));
		StartFight(d);
		Assert.Equal((SysManager.ePlID)15, SysManager.sPlayer[1].miPlID);
		Assert.Equal(3, SysManager.sActPoint);
	}

	// A won event fight is reported to the server, whose reply gives the prize the enemy's entry names: it is
	// shown, counted and kept by the server (the history sync after the map's rewards reads it back); a lost fight
	// reports nothing.
	[Fact]
	public void EventWinBringsTheEnemysPrize()
	{
		ChallengeMode cm = ToEventMap("{\"character_type\":15,\"Item_Detail\":{\"heal_item\":2}}");
		StartFight(Details(cm, 1));
		EndFight(SysManager.eRESULT.WIN2P, 0).PressOkButton();
		Until(() => MapIdle(Find<ChallengeMode>(), 0), "not back on the map");
		Assert.Equal(0, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE__));

		StartFight(Details(Find<ChallengeMode>(), 1));
		EndFight(SysManager.eRESULT.WIN1P, 40, () =>
		{
			ChallengeGetItemDisp got = null;
			Until(() => (got = Find<ChallengeGetItemDisp>()) != null && got.GetComponent<WindowSimple>().GetEnable(), "no prize window");
			Assert.Equal("x 2", Text(got, "Panel/bg/ScrollView/Grid/0/str"));
			got.GetComponent<WindowSimple>().WindowCanceled();
		}).PressOkButton();
		Assert.Equal(2, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE__));
		Until(() => MapIdle(Find<ChallengeMode>(), 0) && Find<ChallengeExClearDisp>() == null, "map not usable after the win");
		Assert.Equal(2, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE__));
	}
}
