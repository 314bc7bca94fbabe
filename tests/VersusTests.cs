using System;
using System.IO;
using UnityEngine;
using Xunit;

// The friend match after the handshake: the fighter pick crossing the link in CharSel, and the way back from a friend
// match's result. The other device is BluetoothTests' loopback peer.
[Collection("engine")]
public class VersusTests : IDisposable
{
	BluetoothTests.LinePeer mPeer;

	public VersusTests()
	{
		FightTests.Start();
		Environment.SetEnvironmentVariable("BT_DIR", Path.Combine(TestEnv.Dir, "bt"));
		Environment.SetEnvironmentVariable("BT_NAME", "GameSide");
		SysManager.sGameMode = SysManager.eGAMEMODE.VS;
		SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_FRIEND;
	}

	public void Dispose()
	{
		if (mPeer != null) mPeer.Close();
		BluetoothTests.Unplug();
		FightTests.Stop();
	}

	// The game joins a host (the peer), so it plays slot 1: its pick goes out as "C,SEL,id", the host's pick
	// fills slot 0, and the stage is the host fighter's.
	[Fact]
	public void JoinerPickCrossesTheLink()
	{
		JoinPeer();
		CharSel sel = Open<CharSel>(MenuManager.eMENUUI.MENU_CHAR_SEL_, "Panel/Sel");
		sel.PressCharButton(new GameObject(((int)SysManager.ePlID.ID_BACHYURA___).ToString()));
		PlugRig.Wait(() => mPeer.Has("C,SEL," + (int)SysManager.ePlID.ID_BACHYURA___));
		mPeer.Send("C,SEL," + (int)SysManager.ePlID.ID_AZELLOT____);
		PlugRig.Wait(() => EngineLoop.FindChildNoCreate(sel.transform, "Panel/Vs").gameObject.activeSelf);

		Assert.Equal(SysManager.ePlID.ID_AZELLOT____, SysManager.sPlayer[0].miPlID);
		Assert.Equal(SysManager.ePlID.ID_BACHYURA___, SysManager.sPlayer[1].miPlID);
		Assert.Equal(CharSel.stageOf(SysManager.ePlID.ID_AZELLOT____), SysManager.sStageNo);
		Assert.Null(EngineLoop.LastException);
	}

	// After a friend match's result the versus menu opens with Bluetooth ready, so hosting again announces the game.
	[Fact]
	public void FriendResultLeadsToANewMatch()
	{
		JoinPeer();
		SysManager.sPlayer[0].miWin = 2;
		SysManager.sPlayer[1].miWin = 0;
		DemoGame demo = Open<DemoGame>(MenuManager.eMENUUI.MENU_WIN_TALK_, "Panel/Result");
		demo.PressOkButton();

		Title title = null;
		PlugRig.Wait(() => (title = UnityEngine.Object.FindObjectOfType<Title>()) != null && !BluetoothTests.HitBan(title).activeSelf);
		Assert.Equal(MenuManager.eMENUUI.MENU_MODE_SEL2, SysManager.sUINo);
		BluetoothTests.ChooseFriendMatch(title, "host");
		string bt = Environment.GetEnvironmentVariable("BT_DIR");
		PlugRig.Wait(() => Directory.Exists(bt) && Directory.GetFiles(bt, "*.dev").Length == 1);
		Assert.Null(EngineLoop.LastException);
	}

	// The menu screen for this menu number, once its panel is up and it takes presses.
	static T Open<T>(MenuManager.eMENUUI ui, string panel) where T : Component
	{
		SysManager.sUINo = ui;
		SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.INIT);
		T screen = null;
		PlugRig.Wait(() => (screen = UnityEngine.Object.FindObjectOfType<T>()) != null
			&& EngineLoop.FindChildNoCreate(screen.transform, panel).gameObject.activeSelf
			&& !EngineLoop.FindChildNoCreate(screen.transform, "Panel/hit_ban").gameObject.activeSelf);
		return screen;
	}

	// The peer listens; the game connects to it as a joiner does after discovery.
	void JoinPeer()
	{
		mPeer = BluetoothTests.LinePeer.Listen("PeerSide");
		BluetoothManager bm = BluetoothManager.Instance;
		bm.connect("127.0.0.1:" + mPeer.Port);
		PlugRig.Wait(() => bm.isConnected());
		Assert.False(bm.isServer());
	}
}
