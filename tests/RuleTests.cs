using UnityEngine;
using Xunit;

// Members that were renamed to make src compile (eCONDITIONS -> eCRULE, BIT_CONDITIONS) must carry the
// values the rest of the code reads as literal bits.
[Collection("engine")]
public class RuleTests
{
	public RuleTests() { TestEnv.Fresh(); }

	// The stage window of a duel stage where only EX moves count. GameManager reads the duel as bit 0x8000 with
	// the round count in the low bits, and the move limit as bit 0x00200000 (ChallengeContentsDisp 1<<21); the
	// window's texts come from the eCRULE members.
	[Fact]
	public void StageWindowTextsFollowTheRuleBits()
	{
		PlugRig.StartSys(false);
		SysManager.CHALLENGEINFO info = new SysManager.CHALLENGEINFO();
		info.muiClear = 0x00008000u | 3u;
		info.muiClearPtr = info.muiClear & SysManager.BIT_CONDITIONS;
		info.muiPlSet0 = 0x00200000u | 2u;
		info.muiPlSet0Ptr = info.muiPlSet0 & SysManager.BIT_CONDITIONS;
		info.miTime = 60;
		info.mAct = 1;
		GameObject win = PlugRig.Open("Menu/Prefabs/Challenge/ContentsDispPrefab");
		win.GetComponent<ChallengeContentsDisp>().SetDispData(info, -1, -1, -1);
		EngineLoop.Run(2);

		string detail = win.transform.Find("Panel/bg/Contents/detail").GetComponent<UILabel>().text;
		Assert.StartsWith(Localization.Get("CLG_RENSEN").Replace("#", "3") + "\n", detail);
		Assert.Equal(Localization.Get("CLG_NO_EX"), win.transform.Find("Panel/bg/Contents/setting").GetComponent<UILabel>().text);
		Assert.Null(EngineLoop.LastException);
	}
}
