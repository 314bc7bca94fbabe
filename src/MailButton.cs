using UnityEngine;

// メールボタン
// The mailbox button on Menu/Prefabs/MailButtonPrefab (Title and ChallengeMode). It holds nothing
// of its own, so Term, called before the button is destroyed, has nothing to release.
public class MailButton : MonoBehaviour
{
	// 終了
	public void Term()
	{
	}
}
