using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using Xunit;

// The fight (GameManager with its Game_UI prefab, the fighters from their download bundles, the CPU from its data
// file) as SysManager starts it, with the game server stand-in serving the bundles in this process.
[Collection("engine")]
public class FightTests : IDisposable
{
	public FightTests()
	{
		Start();
	}

	public void Dispose()
	{
		Stop();
	}

	static string Here([CallerFilePath] string here = "")
	{
		return Path.GetDirectoryName(here);
	}

	// A fresh scene, the server stand-in (bundles from content/) and the object carrying SysManager, its download
	// list already read as the boot reads it; no screen runs yet.
	internal static void Start()
	{
		Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.GetFullPath(Path.Combine(Here(), "..", "Resources")));
		Environment.SetEnvironmentVariable("GAME_CONTENT", Path.GetFullPath(Path.Combine(Here(), "..", "content")));
		TestEnv.Fresh();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(TestEnv.Dir, "data"));
		int port = Program.Start(Path.Combine(TestEnv.Dir, "srv"));
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		UnityEngine.Random.seed = 1;

		byte[] list;
		Assert.True(Downloads.TryServe("/dl/DLList0a.txt", out list));
		byte k = 0;
		for (int i = 0; i < list.Length; i++) { k += 89; list[i] ^= k; }
		DLManager.sDLList.Clear();
		DLManager.sDLAsset.Clear();
		SoundManager.sSEList.Clear();
		DLManager.MakeDLList(Encoding.UTF8.GetString(list));
		DLManager.sServer = "http://127.0.0.1:" + port + "/dl/";

		NGUITools.CreateUI(false, LayerMask.NameToLayer("UI_MIDDLE"));
		SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.MENU);
		EngineLoop.CreatePlaceholder("SysManager").AddComponent<SysManager>();
		EngineLoop.Run(1);
		SysManager.sConnectOK = true;
	}

	internal static void Stop()
	{
		Time.timeScale = 1f;
		Program.Stop();
		Environment.SetEnvironmentVariable("http_proxy", null);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
	}

	// SysManager goes to the fight as MenuManager.GotoGame sends it; returns once the round is under way.
	internal static void Fight(SysManager.eGAMEMODE mode, SysManager.ePlID p1, SysManager.ePlID p2)
	{
		SysManager.sGameMode = mode;
		SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
		SysManager.sPlayer[0].miPlID = p1;
		SysManager.sPlayer[1].miPlID = p2;
		SysManager.sDiffIndex = 0;
		SysManager.sSingleIndex = 0;
		SysManager.sDifficult = 0;
		SysManager.sStageNo = 0;
		SysManager.SetRNo(SysManager.eRNO.GAME, SysManager.eRNO.INIT);
		Assert.True(EngineLoop.RunUntil(() => GameManager.sRNo[0] == GameManager.eRNO.MOVE, 3000), "the round did not start: " + EngineLoop.LastException);
	}

	[Theory]
	[InlineData(6, 0)]
	[InlineData(6, 14)]
	[InlineData(6, 15)]
	[InlineData(6, 19)]
	[InlineData(8, 0)]
	[InlineData(8, 14)]
	[InlineData(8, 15)]
	[InlineData(8, 19)]
	public void Explore(int strat, int me)
	{
		int wins = 0, total = 0;
		for (int n = 0; n < 12; n++)
		{
			UnityEngine.Random.seed = n * 7 + 3;
			Fight(SysManager.eGAMEMODE.SINGLE, (SysManager.ePlID)me, (SysManager.ePlID)(new int[]{14,15,19,0})[n % 4]);
			int f = 0;
			Action feed = () => {
				f++;
				if (GameManager.soPlayer == null || GameManager.soPlayer[0] == null) return;
				Player a = GameManager.soPlayer[0], b = GameManager.soPlayer[1];
				float d = Mathf.Abs(a.mPos.x - b.mPos.x);
				int fw = a.mPos.x < b.mPos.x ? 8 : 2, bk = fw == 8 ? 2 : 8;
				int pad = 0;
				switch (strat) {
				case 0: pad = (f % 40 < 30) ? bk : ((f % 40 == 31) ? 16 : 0); break;
				case 1: if (b.mAttackFlag) pad = bk; else if (d > 7) pad = fw; else if (f % 6 == 0) pad = 16; break;
				case 2: pad = (f % 36 < 30) ? bk : ((f % 36 == 30) ? (4 | 32) : 4); break;
				case 3: if (b.mAttackFlag) pad = bk | 4; else if (d > 6) pad = fw; else if (f % 10 == 0) pad = 4|32; else pad = 4; break;
				case 4: pad = (f % 10 == 0) ? 4|32 : 4; break;
				case 5: pad = (f % 60 < 15) ? fw : ((f % 10 == 0) ? 4|32 : 4); break;
				case 6: pad = (f % 60 < 15) ? 8 : ((f % 10 == 0) ? 4|32 : 4); break;
				case 7: pad = (f % 10 == 0) ? 4|16 : 4; break;
				case 8: pad = (f % 40 < 10) ? 8 : ((f % 10 == 0) ? 4|32 : 4); break;
				case 9: pad = (f % 90 < 20) ? 8 : ((f % 10 == 0) ? 4|32 : 4); break;
				case 10: pad = (f % 60 < 15) ? 8 : ((f % 6 == 0) ? 4|32 : 4); break;
				}
				GameIO.sGamePad_Press[0] |= pad;
			};
			EngineLoop.FrameStarted += feed;
			EngineLoop.RunUntil(() => SysManager.sRNo[0] != SysManager.eRNO.GAME, 12000);
			EngineLoop.FrameStarted -= feed;
			total++;
			if (SysManager.sResult == SysManager.eRESULT.WIN1P) wins++;
			if (false) Console.WriteLine("strat " + strat + " fight " + n + " result " + SysManager.sResult + " wins " + SysManager.sPlayer[0].miWin + "/" + SysManager.sPlayer[1].miWin + " frames " + f);
			Stop(); Start();
		}
		Console.WriteLine("strat " + strat + " me " + me + ": " + wins + "/" + total + " exc " + EngineLoop.ExceptionCount);
	}
}
public class FightDebug
{
	sealed class F { public GameObject g; public Vector2 s; public int left; public int id; }
	static System.Collections.Generic.List<F> sF = new System.Collections.Generic.List<F>();
	static int sNext;
	static void Touch(string name, int frames, float dx, float dy)
	{
		GameObject g = GameObject.Find(name);
		if (g == null) return;
		Vector3 world = g.transform.TransformPoint(new Vector3(dx, dy, 0f));
		Camera cam = NGUITools.FindCameraForLayer(g.layer);
		Vector3 s3 = cam.WorldToScreenPoint(world);
		F f = new F { g = g, s = new Vector2((float)Math.Round(s3.x, 2), (float)Math.Round(s3.y, 2)), left = frames, id = sNext++ };
		foreach (F o in sF) if ((o.s - f.s).sqrMagnitude < 1f) f.s += new Vector2(2f, 2f);
		sF.Add(f);
		Input.SetFinger(f.id, f.s);
		Physics.SetTarget(f.s, g, world);
	}
	static void Frame()
	{
		foreach (F f in sF.ToArray()) { if (f.left <= 0) { Input.SetFinger(f.id, null); sF.Remove(f); } }
		EngineLoop.Tick();
		foreach (F f in sF) f.left--;
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void HostLike(int me)
	{
		int wins = 0;
		for (int n = 0; n < 8; n++)
		{
			FightTests.Start();
			UnityEngine.Random.seed = n * 7 + 3;
			FightTests.Fight(SysManager.eGAMEMODE.SINGLE, (SysManager.ePlID)0, (SysManager.ePlID)(new int[]{14,15,19,0})[n % 4]);
			for (int c = 0; c < 110 && SysManager.sRNo[0] == SysManager.eRNO.GAME; c++)
			{
				Touch("GameIO_MoveButton", 15, 40, 0);
				for (int k = 0; k < 15; k++) Frame();
				Touch("GameIO_MoveButton", 45, 0, -40);
				for (int k = 0; k < 45; k++) { if (k % 10 == 0) { if (me == 0) Touch("Kick", 1, 0, 0); else GameIO.sGamePad_Press[0] |= 0; } Frame(); }
			}
			EngineLoop.RunUntil(() => SysManager.sRNo[0] != SysManager.eRNO.GAME, 3000);
			if (SysManager.sResult == SysManager.eRESULT.WIN1P) wins++;
			FightTests.Stop();
		}
		Console.WriteLine("hostlike " + me + ": " + wins + "/8");
	}
}
