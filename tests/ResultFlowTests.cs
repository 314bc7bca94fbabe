using System;
using UnityEngine;
using Xunit;

// After the fight, as the screens join: GameManager ends the match and sets the screen, SysManager hands over to
// MenuManager, DemoGame shows the result (and the continue or the ending), CharSel shows the next ladder fight and
// sends SysManager back to the fight. Fights are won or lost by real punches (FightTests' helpers).
[Collection("engine")]
public class ResultFlowTests : IDisposable
{
	public ResultFlowTests()
	{
		FightTests.Start();
	}

	public void Dispose()
	{
		FightTests.Stop();
	}

	// A single-play match from the ladder (root 0, KID) at this opponent index, won or lost two rounds to none;
	// returns the result screen once it takes presses.
	static DemoGame SingleMatch(int index, bool win)
	{
		SysManager.sSingleRoot = 0;
		SysManager.sSingleIndex = (short)index;
		SysManager.sDiffIndex = 0;
		SysManager.sScore = 0;
		FightTests.Fight(SysManager.eGAMEMODE.SINGLE, SysManager.ePlID.ID_BIMAX_FLAME, CharSel.single_enemy_tbl[0, index]);
		int winner = win ? 0 : 1;
		FightTests.KoRound(winner, 10);
		FightTests.WaitRound();
		FightTests.KoRound(winner, 10);
		return WaitDemo("Panel/Result");
	}

	static DemoGame WaitDemo(string panel)
	{
		DemoGame demo = null;
		Assert.True(EngineLoop.RunUntil(() =>
		{
			demo = UnityEngine.Object.FindObjectOfType<DemoGame>();
			if (demo == null) return false;
			Transform p = EngineLoop.FindChildNoCreate(demo.transform, panel);
			Transform ban = EngineLoop.FindChildNoCreate(demo.transform, "Panel/hit_ban");
			return p != null && p.gameObject.activeSelf && !ban.gameObject.activeSelf;
		}, 3000), "no " + panel + " after the fight: " + EngineLoop.LastException);
		return demo;
	}

	static string Label(DemoGame demo, string path)
	{
		return EngineLoop.FindChildNoCreate(demo.transform, path).GetComponent<UILabel>().text;
	}

	// A won single match adds the bonuses to the score, and OK goes to the next opponent of the ladder.
	[Fact]
	public void SingleWinGoesOnToTheNextOpponent()
	{
		DemoGame demo = SingleMatch(0, true);
		Assert.Equal(MenuManager.eMENUUI.MENU_RESULT_S_, SysManager.sUINo);
		Assert.Equal(SysManager.eRESULT.WIN1P, SysManager.sResult);
		Assert.True(SysManager.sScore > 0);
		Assert.Equal(SysManager.sScore.ToString(), Label(demo, "Panel/Result/score"));

		demo.PressOkButton();
		Assert.True(EngineLoop.RunUntil(() => SysManager.sRNo[0] == SysManager.eRNO.GAME, 600), "the next fight did not start");
		Assert.Equal(1, SysManager.sSingleIndex);
		Assert.Equal(CharSel.single_enemy_tbl[0, 1], SysManager.sPlayer[1].miPlID);
		FightTests.WaitRound();
	}

	// Beating the last opponent ends the run: the congratulation, the run counted, then the staff roll.
	[Fact]
	public void WinOverTheLastOpponentGoesToTheEnding()
	{
		int played = SysManager.sSingleCount;
		DemoGame demo = SingleMatch(SysManager.ciSINGLE_EM_MAX - 1, true);
		demo.PressOkButton();
		demo = WaitDemo("Panel/Congratul");
		Assert.Equal(MenuManager.eMENUUI.MENU_CONGRATUL, SysManager.sUINo);
		Assert.Equal(played + 1, SysManager.sSingleCount);
		Assert.Equal(SysManager.sScore.ToString(), Label(demo, "Panel/Congratul/score"));

		demo.PressOkButton();
		Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<StaffRoll>() != null, 120), "no staff roll");
	}

	// A lost match offers to continue; declining counts the run and goes back to the title.
	[Fact]
	public void LossOffersContinueAndDecliningCountsTheRun()
	{
		int played = SysManager.sSingleCount;
		DemoGame demo = SingleMatch(2, false);
		Assert.Equal(SysManager.eRESULT.WIN2P, SysManager.sResult);
		demo.PressOkButton();
		demo = WaitDemo("Panel/Continue");
		Assert.Equal(MenuManager.eMENUUI.MENU_CONTINUE_, SysManager.sUINo);

		demo.PressContinueButton(new GameObject("no"));
		Assert.Equal(played + 1, SysManager.sSingleCount);
		Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<Title>() != null, 600), "not back at the title");
		Assert.Equal(MenuManager.eMENUUI.MENU_TITLE____, SysManager.sUINo);
	}

	// Continuing fights the same opponent again with the score started over.
	[Fact]
	public void ContinueFightsTheSameOpponentAgain()
	{
		DemoGame demo = SingleMatch(2, false);
		demo.PressOkButton();
		demo = WaitDemo("Panel/Continue");
		SysManager.sScore = 500;

		demo.PressContinueButton(new GameObject("yes"));
		Assert.True(EngineLoop.RunUntil(() => SysManager.sRNo[0] == SysManager.eRNO.GAME, 600), "the fight did not start again");
		Assert.Equal(2, SysManager.sSingleIndex);
		Assert.Equal(CharSel.single_enemy_tbl[0, 2], SysManager.sPlayer[1].miPlID);
		Assert.Equal(0, SysManager.sScore);
	}

	// A match against the computer shows the round score, then OK goes back to the versus menu.
	[Fact]
	public void VersusComputerResultReturnsToTheVersusMenu()
	{
		FightTests.Fight(SysManager.eGAMEMODE.VS, SysManager.ePlID.ID_BIMAX_FLAME, SysManager.ePlID.ID_AZELLOT____);
		FightTests.KoRound(1, 10);
		FightTests.WaitRound();
		FightTests.KoRound(0, 10);
		FightTests.WaitRound();
		FightTests.KoRound(0, 10);
		DemoGame demo = WaitDemo("Panel/Result");
		Assert.Equal(MenuManager.eMENUUI.MENU_WIN_TALK_, SysManager.sUINo);
		Assert.Equal("2 - 1", Label(demo, "Panel/Result/score"));

		demo.PressOkButton();
		Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<Title>() != null, 600), "not back at the versus menu");
		Assert.Equal(MenuManager.eMENUUI.MENU_MODE_SEL2, SysManager.sUINo);
	}
}
