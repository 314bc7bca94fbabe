using System;
using System.IO;
using UnityEngine;
using Xunit;

// The fight as SysManager starts it: GameManager on its Game_UI prefab, the fighters and their attack tables from
// the download bundles (the game server stand-in serves content/ in this process), the CPU from its data file, and
// the fight buttons read through touches.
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

	// A fresh scene, the server stand-in and the object carrying SysManager, with the download list the server
	// serves (its text before encoding); no screen runs yet.
	internal static void Start()
	{
		TestEnv.UseRepo();
		TestEnv.Fresh();
		int port = TestEnv.Serve();
		UnityEngine.Random.seed = 1;

		DLManager.sDLList.Clear();
		DLManager.sDLAsset.Clear();
		DLManager.MakeDLList(Downloads.List());
		DLManager.sServer = "http://127.0.0.1:" + port + "/dl/";
		SoundManager.sSEList.Clear();
		SysManager.sManager = null;
		GameManager.SetRNo(GameManager.eRNO.INIT, GameManager.eRNO.INIT);

		NGUITools.CreateUI(false, LayerMask.NameToLayer("UI_MIDDLE"));
		SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.MENU);
		EngineLoop.CreatePlaceholder("SysManager").AddComponent<SysManager>();
		EngineLoop.Run(1);
		SysManager.sConnectOK = true;
	}

	internal static void Stop()
	{
		EngineLoop.FrameStarted -= FeedPad;
		Time.timeScale = 1f;
		Program.Stop();
		Environment.SetEnvironmentVariable("http_proxy", null);
	}

	// SysManager goes to the fight as MenuManager.GotoGame sends it; returns once the first round is under way.
	internal static void Fight(SysManager.eGAMEMODE mode, SysManager.ePlID p1, SysManager.ePlID p2)
	{
		SysManager.sGameMode = mode;
		SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
		SysManager.sPlayer[0].miPlID = p1;
		SysManager.sPlayer[1].miPlID = p2;
		SysManager.sStageNo = CharSel.single_stage_tbl[(int)p2];
		SysManager.SetRNo(SysManager.eRNO.GAME, SysManager.eRNO.INIT);
		WaitRound();
	}

	internal static void WaitRound()
	{
		Assert.True(EngineLoop.RunUntil(() => GameManager.sRNo[0] == GameManager.eRNO.MOVE, 3000), "no round under way: " + EngineLoop.LastException);
	}

	// Player 2 stops thinking and both stand still `apart` units apart (player 1 on the left), facing each other.
	internal static void Stand(float apart)
	{
		GameManager.soPlayer[1].mEnemyFlag = false;
		GameManager.soPlayer[0].mPos.x = 0f;
		GameManager.soPlayer[1].mPos.x = apart;
		EngineLoop.Run(2);
	}

	static int sFeed, sFeedPad;

	static void FeedPad()
	{
		GameIO.sGamePad_Press[sFeedPad] |= sFeed;
		sFeed = 0;
	}

	// One frame of the pad `pad` holding these bits (what GameIO gathers from the fight buttons).
	internal static void PressPad(int pad, int bits)
	{
		sFeedPad = pad;
		sFeed = bits;
		EngineLoop.FrameStarted -= FeedPad;
		EngineLoop.FrameStarted += FeedPad;
		EngineLoop.Run(1);
	}

	// A finger held for one frame on a fight button of Game_UI, as the host's touch puts it there; returns what
	// GameIO made of the pad that frame (the buttons update first, so a friend match sends this frame's press).
	static int Touch(string button)
	{
		GameObject g = GameObject.Find(button);
		Vector3 world = g.transform.position;
		Vector3 s = NGUITools.FindCameraForLayer(g.layer).WorldToScreenPoint(world);
		Vector2 screen = new Vector2(s.x, s.y);
		Input.SetFinger(0, screen);
		Physics.SetTarget(screen, g, world);
		EngineLoop.Run(1);
		int trigger = GameIO.sGamePad_Trigger[0];
		Input.SetFinger(0, null);
		EngineLoop.Run(1);
		Physics.RemoveTarget(screen);
		return trigger;
	}

	// The winner punches the loser, left with `hp`, standing in reach; returns once GameManager has the round.
	internal static void KoRound(int winner, int hp)
	{
		Stand(6f);
		SysManager.sPlayer[winner ^ 1].miHP = hp;
		GameManager.soPlayer[0].mEnemyFlag = false;
		PressPad(winner, (int)GameIO.BUTTON.BUTTON_PUNCH);
		Assert.True(EngineLoop.RunUntil(() => GameManager.sRNo[0] != GameManager.eRNO.MOVE, 120), "the punch did not end the round");
	}

	static int PunchPower(int id)
	{
		string file = Path.Combine(TestEnv.Repo, "content", "Game", string.Format("PA{0:D4}", id), "TextAsset", string.Format("PL_{0:D4}.hit", id));
		return PlayerData.Json2PLATTACK_DATA(File.ReadAllText(file))[0].mAttackPow;
	}

	// The punch button hits an opponent in reach for the table's power (at AT 100); out of reach it misses.
	[Fact]
	public void PunchInReachTakesTheTablePowerAndOutOfReachNothing()
	{
		Fight(SysManager.eGAMEMODE.SINGLE, SysManager.ePlID.ID_BIMAX_FLAME, SysManager.ePlID.ID_BACHYURA___);
		Assert.Equal(100, SysManager.sPlayer[0].miAT);

		Stand(30f);
		Assert.Equal((int)GameIO.BUTTON.BUTTON_PUNCH, Touch("Punch"));
		EngineLoop.Run(30);
		Assert.Equal(400, SysManager.sPlayer[1].miHP);

		Stand(6f);
		Touch("Punch");
		EngineLoop.Run(30);
		Assert.Equal(400 - PunchPower(0), SysManager.sPlayer[1].miHP);
		Assert.Equal(1, SysManager.sPlayer[0].miCombo);
	}

	// A KO gives the round to the one standing; the next round starts with full HP.
	[Fact]
	public void KoEndsTheRoundAndTheNextOneStartsAfresh()
	{
		Fight(SysManager.eGAMEMODE.VS, SysManager.ePlID.ID_BIMAX_FLAME, SysManager.ePlID.ID_PROTEUS____);

		KoRound(0, 10);
		Assert.Equal(GameManager.eRNO.FINISH, GameManager.sRNo[0]);
		Assert.Equal(GameManager.eWINLOSE.WIN1P, GameManager.sWinLose & (GameManager.eWINLOSE.WIN1P | GameManager.eWINLOSE.WIN2P));
		Assert.Equal(1, SysManager.sPlayer[0].miWin);
		Assert.Equal(0, SysManager.sPlayer[1].miWin);

		WaitRound();
		Assert.Equal(1, GameManager.sRound);
		Assert.Equal(400, SysManager.sPlayer[1].miHP);
		Assert.Equal(SysManager.eRNO.GAME, SysManager.sRNo[0]);
	}

	// At time-up the side with more HP takes the round, marked TIMEUP.
	[Fact]
	public void TimeUpGoesToTheSideWithMoreHp()
	{
		Fight(SysManager.eGAMEMODE.VS, SysManager.ePlID.ID_BIMAX_FLAME, SysManager.ePlID.ID_PROTEUS____);
		Stand(30f);
		SysManager.sPlayer[0].miHP = 150;
		SysManager.sPlayer[1].miHP = 200;
		SysManager.sGameTime = 2;
		Assert.True(EngineLoop.RunUntil(() => GameManager.sRNo[0] == GameManager.eRNO.FINISH, 10));
		Assert.Equal(GameManager.eWINLOSE.WIN2P | GameManager.eWINLOSE.TIMEUP, GameManager.sWinLose & GameManager.eWINLOSE.CLEARMASK);
		Assert.Equal(1, SysManager.sPlayer[1].miWin);
		Assert.Equal(0, SysManager.sPlayer[0].miWin);
	}

	// The CPU, thinking from its data file, presses attack buttons and hurts a player who does nothing.
	[Fact]
	public void CpuFromItsDataFilePressesButtons()
	{
		Assert.NotNull(Resources.Load("Game/Prefabs/Enemy/Single/se0000000", typeof(TextAsset)));
		Fight(SysManager.eGAMEMODE.SINGLE, SysManager.ePlID.ID_BIMAX_FLAME, SysManager.ePlID.ID_BACHYURA___);
		Assert.True(GameManager.soPlayer[1].mEnemyFlag);
		int buttons = 0;
		for (int f = 0; f < 600 && GameManager.sRNo[0] == GameManager.eRNO.MOVE; f++)
		{
			EngineLoop.Run(1);
			buttons |= GameManager.soPlayer[1].mTrigger & 0xf0;
		}
		Assert.NotEqual(0, buttons);
		Assert.True(SysManager.sPlayer[0].miHP < 400, "the CPU never hit");
		Assert.Equal(400, SysManager.sPlayer[1].miHP);
	}
}
