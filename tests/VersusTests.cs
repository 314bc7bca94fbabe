using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Issue 11 (J9) after the handshake: the fighter pick crossing the link in CharSel, and the way back from a friend
// match's result. The other device is a raw loopback peer speaking the Bluetooth stand-in's line protocol.
[Collection("engine")]
public class VersusTests : IDisposable
{
	TcpListener mListener;
	TcpClient mPeer;
	readonly List<string> mLines = new List<string>();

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
		if (mListener != null) mListener.Stop();
		BluetoothManager.Instance.terminate();
		foreach (FieldInfo f in typeof(BluetoothManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
		{
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		}
		Environment.SetEnvironmentVariable("BT_DIR", null);
		Environment.SetEnvironmentVariable("BT_NAME", null);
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
		PlugRig.Wait(() => Has("C,SEL," + (int)SysManager.ePlID.ID_BACHYURA___));
		Send("C,SEL," + (int)SysManager.ePlID.ID_AZELLOT____);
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
		PlugRig.Wait(() => (title = UnityEngine.Object.FindObjectOfType<Title>()) != null
			&& !((GameObject)typeof(Title).GetField("mHitBan", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(title)).activeSelf);
		Assert.Equal(MenuManager.eMENUUI.MENU_MODE_SEL2, SysManager.sUINo);
		title.PressSubModeSelectButton(new GameObject("vsfriend"));
		VSQuickMatchAndroid chooser = null;
		PlugRig.Wait(() => (chooser = UnityEngine.Object.FindObjectOfType<VSQuickMatchAndroid>()) != null
			&& chooser.GetComponent<WindowSimple>().GetEnable());
		chooser.PressButton(new GameObject("host"));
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
		mListener = new TcpListener(IPAddress.Loopback, 0);
		mListener.Start(1);
		BluetoothManager bm = BluetoothManager.Instance;
		bm.connect(mListener.LocalEndpoint.ToString());
		mPeer = mListener.AcceptTcpClient();
		Send("PeerSide," + mPeer.Client.LocalEndPoint);
		NetworkStream s = mPeer.GetStream();
		Thread t = new Thread(() =>
		{
			try
			{
				StreamReader r = new StreamReader(s, new UTF8Encoding(false));
				string line;
				while ((line = r.ReadLine()) != null)
				{
					lock (mLines) mLines.Add(line);
				}
			}
			catch (Exception)
			{
			}
		});
		t.IsBackground = true;
		t.Start();
		PlugRig.Wait(() => bm.isConnected());
		Assert.False(bm.isServer());
	}

	void Send(string line)
	{
		byte[] b = Encoding.UTF8.GetBytes(line + "\n");
		mPeer.GetStream().Write(b, 0, b.Length);
	}

	bool Has(string line)
	{
		lock (mLines) return mLines.Contains(line);
	}
}
