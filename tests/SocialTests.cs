using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The Facebook and ad jobs on their first-commit paths, with the Facebook and AdMob stand-ins behind them.
[Collection("engine")]
public class SocialTests : IDisposable
{
	public SocialTests()
	{
		TestEnv.Fresh();
		FB.Logout();
	}

	public void Dispose()
	{
		PlugRig.Offline();
	}

	// The stamina window's ad button; when the ad closes the Miracle item is granted, saved and the history
	// sync runs.
	[Fact]
	public void AdCloseInStaminaWindowGrantsMiracle()
	{
		PlugRig.StartSys(true);
		GameObject vital = PlugRig.Open("Menu/Prefabs/VitalButtonPrefab");
		EngineLoop.Tick();
		vital.GetComponent<VitalButton>().PressVitalButton();
		ActRecover rec = null;
		PlugRig.Wait(() => (rec = UnityEngine.Object.FindObjectOfType<ActRecover>()) != null
			&& !rec.transform.Find("Panel/hit_ban").gameObject.activeSelf);
		rec.PressAdmobButton();
		PlugRig.Wait(() => UnityEngine.Object.FindObjectOfType<ChallengeGetItemDisp>() != null);
		Assert.Equal(1, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE_1));
		// The history sync that follows made the account and read it back.
		PlugRig.Wait(() => SysManager.sPersonID >= 0 && (SysManager.sNetAction & 8u) == 0);
		Assert.Null(EngineLoop.LastException);
		EngineLoop.ResetAll();
		SysManager.InitVar();
		SysManager.LoadVar();
		Assert.Equal(1, SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE_1));
	}

	// The VS-win prize window's Facebook button signs in and posts the boast with the win count to the feed.
	[Fact]
	public void VsWinBoastPostsToTheFeed()
	{
		PlugRig.StartSys(false);
		FacebookManager.Instance.Init();
		PlugRig.Wait(() => FacebookManager.Instance.IsSDKInit);
		GameObject win = PlugRig.Open("Menu/Prefabs/VSGetItemDispPrefab");
		VSGetItemDisp disp = win.GetComponent<VSGetItemDisp>();
		disp.SetDispType(10);
		ChallengeMode.PRIZEINFO prize = new ChallengeMode.PRIZEINFO();
		prize.mKind = 1;
		prize.mPtr = 7;
		prize.mNum = 1;
		disp.GetItemListAdd(0, prize);
		GameObject hitBan = win.transform.Find("Panel/hit_ban").gameObject;
		GameObject connect = win.transform.Find("Panel/bg/Normal/connect").gameObject;
		PlugRig.Wait(() => !hitBan.activeSelf);
		disp.PressConnect();
		PlugRig.Wait(() => !connect.activeSelf);
		Assert.True(FB.IsLoggedIn);
		JsonArray feed = (JsonArray)JsonNode.Parse(File.ReadAllText(FacebookStore()))["feed"];
		Assert.Single(feed);
		Assert.Equal(Localization.Get("FB_BOAST").Replace("#", "10"), (string)feed[0]["description"]);
		Assert.Null(EngineLoop.LastException);
	}

	internal static string FacebookStore()
	{
		return Path.Combine(TestEnv.Dir, "facebook.json");
	}
}

// What the boot leaves for a test that starts at a menu: the scene root carrying SysManager (which adds the network,
// indicator and billing parts), a menu up (no boot runs), and optionally online against the server stand-in
// started in this process for the test (Offline stops it).
internal static class PlugRig
{
	public static void StartSys(bool online)
	{
		TestEnv.UseRepo();
		if (online) TestEnv.Serve();
		NGUITools.CreateUI(false, LayerMask.NameToLayer("UI_MIDDLE"));
		GameObject root = EngineLoop.CreatePlaceholder("SysManager");
		root.AddComponent<SysManager>();
		SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.MOVE);
		EngineLoop.Tick();
		// Boot's version check reached the server (or not).
		SysManager.sConnectOK = online;
	}

	public static void Offline()
	{
		Program.Stop();
		Environment.SetEnvironmentVariable("http_proxy", null);
	}

	/// <summary>Runs frames until the condition holds; fails (with the last script exception, if any) when it doesn't.</summary>
	public static void Wait(Func<bool> condition, int maxFrames = 900)
	{
		if (!EngineLoop.RunUntil(condition, maxFrames))
		{
			string roots = string.Empty;
			foreach (GameObject g in EngineLoop.SceneObjects())
			{
				if (g.transform.parent == null) roots += " " + g.name;
			}
			Assert.Fail("condition not reached at " + SysManager.sRNo[0] + "/" + SysManager.sRNo[1] + ", scene:" + roots
				+ "; last script exception: " + EngineLoop.LastException);
		}
	}

	public static GameObject Open(string path)
	{
		return UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
	}
}
