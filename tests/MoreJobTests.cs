using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The jobs that had no test of their own yet: pause in a fight, restore, the profile icon, the data-transfer ID, the
// staff page, terms and privacy, the server/user selector and asking friends for help, each through its first-commit
// screen as the program opens it (the rigs of FightTests, BootTests and PlugRig).
[Collection("engine")]
public class MoreJobTests : IDisposable
{
	public MoreJobTests() { TestEnv.Fresh(); }

	public void Dispose()
	{
		FightTests.Stop();
		PlugRig.Offline();
		FB.Logout();
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	static GameObject Part(Component c, string path)
	{
		return EngineLoop.FindChildNoCreate(c.transform, path).gameObject;
	}

	static string Text(Component c, string path)
	{
		return Part(c, path).GetComponent<UILabel>().text;
	}

	static bool Idle(Component c, string hitBan)
	{
		return c != null && !Part(c, hitBan).activeSelf;
	}

	// Launch against the server stand-in, boot to the title, Play, then Options: the option buttons take presses.
	static Title Options()
	{
		FightTests.Start();
		SysManager.SetRNo(SysManager.eRNO.BOOT, SysManager.eRNO.INIT);
		Title title = BootTests.BootToTitle();
		title.PressChangeButton(new GameObject("play"));
		PlugRig.Wait(() => Idle(title, "HitBan"));
		title.PressModeSelectButton(new GameObject("option"));
		PlugRig.Wait(() => Idle(title, "HitBan"));
		return title;
	}

	static Person Me()
	{
		return PersonStore.Load(Path.Combine(TestEnv.Dir, "srv")).Find(SysManager.sPersonID.ToString());
	}

	// The pause stops the clock; the move list shows player 1's moves and icons; close goes back to the menu,
	// continue lets the clock run again, and title ends the fight at the title screen.
	[Fact]
	public void PauseShowsTheMovesContinueResumesAndTitleQuits()
	{
		FightTests.Start();
		FightTests.Fight(SysManager.eGAMEMODE.VS, SysManager.ePlID.ID_BIMAX_FLAME, SysManager.ePlID.ID_PROTEUS____);
		FightTests.Stand(30f);
		Pause pause = Find<Pause>();
		pause.OnPausePress();
		EngineLoop.Run(2);
		GameObject ui = GameObject.Find("PauseUI(Clone)");
		int time = SysManager.sGameTime;
		EngineLoop.Run(30);
		Assert.Equal(time, SysManager.sGameTime);

		Part(ui.transform, "frame/command").GetComponent<UIButton>().OnClick();
		EngineLoop.Run(2);
		Assert.False(Part(ui.transform, "frame/continue").activeSelf);
		List<string> names = new List<string>();
		foreach (UILabel l in ui.GetComponentsInChildren<UILabel>()) if (l.transform.parent.name == "clip") names.Add(l.text);
		int icons = 0, commands = 0;
		foreach (UISprite s in ui.GetComponentsInChildren<UISprite>()) if (s.transform.parent.name == "clip") icons++;
		List<string> moves = new List<string>();
		foreach (Pause.SKILL_DATA_TBL m in Pause.sSkillDataTbl[0]) { moves.Add(m.mName); commands += m.mCommand.Length; }
		Assert.Equal(moves, names);
		Assert.Equal(commands, icons);

		Part(ui.transform, "frame/close").GetComponent<UIEventTrigger>().OnPress(true);
		EngineLoop.Run(2);
		Assert.True(Part(ui.transform, "frame/continue").activeSelf);
		Assert.Equal(time, SysManager.sGameTime);
		Part(ui.transform, "frame/continue").GetComponent<UIButton>().OnClick();
		EngineLoop.Run(2);
		Assert.False(SysManager.IsPause());
		Assert.Null(GameObject.Find("PauseUI(Clone)"));
		EngineLoop.Run(30);
		Assert.True(SysManager.sGameTime < time, "the clock did not run again");

		pause.OnPausePress();
		EngineLoop.Run(2);
		Part(GameObject.Find("PauseUI(Clone)").transform, "frame/title").GetComponent<UIButton>().OnClick();
		PlugRig.Wait(() => Find<Title>() != null);
		Assert.Equal(MenuManager.eMENUUI.MENU_TITLE____, SysManager.sUINo);
		Assert.False(SysManager.IsPause());
	}

	// With nothing bought (the billing stand-in answers unpaid), restore asks, then ends in its error message.
	[Fact]
	public void RestoreWithNothingBoughtEndsInTheErrorMessage()
	{
		FightTests.Start();
		ShopMode shop = PlugRig.Open("Menu/Prefabs/ShopModePrefab").GetComponent<ShopMode>();
		PlugRig.Wait(() => Idle(shop, "Camera/hit_ban"));
		shop.PressRestoreButton();
		PlugRig.Wait(() => BootTests.Question() != null);
		Assert.Equal(Localization.Get("RESTORE_Q0"), BootTests.Question());
		BootTests.Answer(0);
		GameObject said = null;
		PlugRig.Wait(() => (said = GameObject.Find("WindowLabelPrefab(Clone)")) != null);
		Assert.Equal(Localization.Get("RESTORE_ERR"), Text(said.transform, "Panel/bg/ScrollView/Label"));
		Assert.Equal(IABScript.eResult.FAILED, SysManager.sIAB.mResult);
	}

	// An owned fighter picked in the profile window becomes the icon, and closing the window sends it to the
	// server.
	[Fact]
	public void ProfileIconChosenIsSentToTheServer()
	{
		Title title = Options();
		title.PressOptionSelectButton(new GameObject("profile"));
		OptionFacebook prof = null;
		PlugRig.Wait(() => (prof = Find<OptionFacebook>()) != null && Idle(prof, "Panel/hit_ban"));
		prof.PressIconSelect();
		PlugRig.Wait(() => Part(prof, "Panel/bg/IconSel").activeSelf && Idle(prof, "Panel/hit_ban"));
		Transform grid = Part(prof, "Panel/bg/IconSel/ScrollView/Grid").transform;
		Assert.True(grid.childCount > 1, "only one fighter to choose from");
		GameObject pick = grid.GetChild(grid.childCount - 1).gameObject;
		string icon = pick.GetComponent<UISprite>().spriteName;
		pick.GetComponent<UIEventTrigger>().OnClick();
		prof.PressIconOKButton();
		PlugRig.Wait(() => Part(prof, "Panel/bg/Menu").activeSelf && Idle(prof, "Panel/hit_ban"));
		Assert.Equal("ico_pl" + SysManager.sIconID.ToString("D4"), icon);
		Assert.Equal(icon, Part(prof, "Panel/bg/Menu/icon").GetComponent<UISprite>().spriteName);

		prof.GetComponent<WindowSimple>().WindowCanceled();
		PlugRig.Wait(() => Find<OptionFacebook>() == null && Idle(title, "HitBan")
			&& SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE);
		Assert.Equal(icon, Me().icon_name);
	}

	// The data window's change shows this player's ID and the transfer code the server keeps for it.
	[Fact]
	public void DataChangeShowsTheIdAndTheServersCode()
	{
		Title title = Options();
		title.PressOptionSelectButton(new GameObject("data"));
		OptionData data = null;
		PlugRig.Wait(() => (data = Find<OptionData>()) != null && Part(data, "Panel/bg/Menu").activeSelf && Idle(data, "Panel/hit_ban"));
		data.PressDataChange();
		PlugRig.Wait(() => Part(data, "Panel/bg/change_q").activeSelf && Idle(data, "Panel/hit_ban"));
		data.PressChangeOKButton();
		PlugRig.Wait(() => Part(data, "Panel/bg/disp").activeSelf);
		string code = Me().secret_code;
		Assert.False(string.IsNullOrEmpty(code));
		Assert.Equal(Localization.Get("OP_DATA00_END") + "\n\nID : " + SysManager.sPersonID + "\nCode : " + code,
			Text(data, "Panel/bg/disp/Label"));
		data.PressDispOKButton();
		PlugRig.Wait(() => Find<OptionData>() == null && Idle(title, "HitBan"));
	}

	// Staff credits ask first; yes opens the staff page under the server's base URL.
	[Fact]
	public void StaffCreditsOpenTheStaffPage()
	{
		Title title = Options();
		title.PressOptionSelectButton(new GameObject("staffroll"));
		PlugRig.Wait(() => BootTests.Question() != null);
		Assert.Equal(Localization.Get("OPEN_BRS_Q"), BootTests.Question());
		BootTests.Answer(0);
		PlugRig.Wait(() => Application.lastOpenedURL != null);
		Assert.Equal(SysManager.sNet.GetBaseUrl() + "staff.html", Application.lastOpenedURL);
		Assert.StartsWith("http://127.0.0.1:" + Settings.Port + "/", Application.lastOpenedURL);
	}

	// Terms and privacy open the web view on their pages.
	[Fact]
	public void TermsAndPrivacyOpenTheirPagesInTheWebView()
	{
		Title title = Options();
		TextWriter console = Console.Out;
		StringWriter seen = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(seen));
		try
		{
			foreach (string page in new string[] { "terms", "policy" })
			{
				title.PressOptionSelectButton(new GameObject(page));
				WebViewDisp web = null;
				PlugRig.Wait(() => (web = Find<WebViewDisp>()) != null && web.GetComponent<WindowSimple>().GetEnable());
				web.GetComponent<WindowSimple>().WindowCanceled();
				PlugRig.Wait(() => Find<WebViewDisp>() == null && Idle(title, "HitBan"));
			}
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("WEBVIEW http://legal.example/terms/" + Environment.NewLine, seen.ToString());
		Assert.Contains("WEBVIEW http://legal.example/privacy/" + Environment.NewLine, seen.ToString());
	}

	// D2: the server/user selector lists its lines; "Run To Boot" hands over to the boot.
	[Fact]
	public void LoginMenuListsItsChoicesAndRunsToBoot()
	{
		PlugRig.StartSys(false);
		SysManager.SetRNo(SysManager.eRNO.LOGIN, SysManager.eRNO.INIT);
		EngineLoop.Run(2);
		LoginMenuManager menu = Find<LoginMenuManager>();
		List<string> lines = new List<string>();
		for (int i = 0; i < 5; i++) lines.Add(Text(menu, "Menu00_0" + i));
		Assert.Equal(new string[] { "Run To Boot", "FirstURL - default", "BaseURL - default", "DlURL - default", "User ID - default" }, lines);

		Part(menu, "Menu00_00").GetComponent<UIButton>().OnClick();
		Assert.Equal(SysManager.eRNO.BOOT, SysManager.sRNo[0]);
		EngineLoop.Run(2);
		Assert.NotNull(Find<BootManager>());
		Assert.Null(Find<LoginMenuManager>());
	}

	// From an area lock, a friend ticked in the friend list gets an app request for that area's key.
	[Fact]
	public void AskingAFriendForTheAreaKeySendsTheRequest()
	{
		PlugRig.StartSys(false);
		File.WriteAllText(SocialTests.FacebookStore(), "{\"friends\":[{\"id\":\"f1\",\"name\":\"Ann\"},{\"id\":\"f2\",\"name\":\"Bob\"}]}");
		SysManager.sChallengeAreaNo = 2;
		ChallengeLockDisp lk = PlugRig.Open("Menu/Prefabs/Challenge/LockDispPrefab").GetComponent<ChallengeLockDisp>();
		lk.SetUnlockData(2, 4, 1, 0);
		PlugRig.Wait(() => Idle(lk, "Panel/hit_ban"));
		lk.PressFacebookButton();
		FriendDisp friends = null;
		PlugRig.Wait(() => (friends = Find<FriendDisp>()) != null && Part(friends, "Panel/bg/List").activeSelf && Idle(friends, "Panel/hit_ban"));
		Part(friends, "Panel/bg/List/ScrollView/Grid/1").GetComponent<UIEventTrigger>().OnClick();
		friends.PressSendButton();
		PlugRig.Wait(() => Part(friends, "Panel/bg/Disp").activeSelf);
		Assert.Equal(Localization.Get("FRIEND_SENT"), Text(friends, "Panel/bg/Disp/str"));

		JsonArray sent = (JsonArray)JsonNode.Parse(File.ReadAllText(SocialTests.FacebookStore()))["sent_apprequests"];
		Assert.Single(sent);
		Assert.Equal("[\"f2\"]", sent[0]["to"].ToJsonString());
		Assert.Equal("2", (string)sent[0]["message"]);
		Assert.Equal("{\"type\":" + (int)MailDisp.eMailType.UNLOCK + "}", (string)sent[0]["data"]);
	}
}
