using UnityEngine;

// メール表示
// The mailbox window itself is absent; only its mail kinds are used. The number of a kind is the
// "type" that FacebookManager.sendAppRequest writes into an app request ({"type":N}), and
// ChallengeMode.ReceiveUnlockKey parses it back.
public class MailDisp : MonoBehaviour
{
	public enum eMailType
	{
		UNLOCK		= 0,	// ロック解除の手助け (message = area number)
		LIFE		= 1,	// スタミナのおねだり (FriendDisp)
	}
}
