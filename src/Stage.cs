/*
 * Arranges six stage objects shared through GameManager. MoveStage tiles three of slots 0–3 along
 * x around the players' midpoint, SpecialStage shows only slot 4 at player 0, KoStage shows only
 * slot 5 facing the camera, and EraseStage hides all six.
 */
using UnityEngine;

public class Stage
{
	/// <summary>
	/// ステージ移動処理
	/// </summary>
	public static void MoveStage()
	{
		if (GameManager.soPlayer[0] == null || GameManager.soPlayer[1] == null)
		{
			return;
		}

		if (GameManager.soStageWork[0] == null)
		{
			return;
		}

		Vector3 vec = new Vector3(0.0f, 0.0f, 0.0f);
		// Adding 50 before truncating picks the nearest 100-unit section: players at x 120 and 180
		// give midpoint 150, then 200, so stgNo 2.
		int stgNo = (int)((GameManager.soPlayer[0].transform.position.x + GameManager.soPlayer[1].transform.position.x) * 0.5f + 50.0f);
		if (stgNo < 0)
		{
			// Integer division truncates toward zero, so negatives are shifted first: midpoint -80
			// gives -30, then -130, so stgNo is -1 rather than 0.
			stgNo -= 100;
		}
		stgNo /= 100;

		int absNo = stgNo;

		if (absNo < 0)
		{
			absNo = -absNo;
		}

		// Parity picks the slot set so that moving one section keeps two tiles in place: stgNo 2
		// puts slots 0–2 at x 100, 200, 300, and stgNo 3 puts slots 1–3 at 200, 300, 400.
		if ((absNo & 1) == 0)
		{
			for (int i = 0; i < 3; i++)
			{
				GameManager.soStageWork[i].SetActive(true);
				vec.x = (stgNo + i - 1) * 100;
				GameManager.soStageWork[i].transform.position = vec;
			}
			GameManager.soStageWork[3].SetActive(false);
		}
		else
		{
			GameManager.soStageWork[0].SetActive(false);

			for (int i = 1; i < 4; i++)
			{
				GameManager.soStageWork[i].SetActive(true);
				vec.x = (stgNo + i - 2) * 100;
				GameManager.soStageWork[i].transform.position = vec;
			}
		}
		GameManager.soStageWork[4].SetActive(false);
		GameManager.soStageWork[5].SetActive(false);
	}

	/// <summary>
	/// 過去ステージ移動処理
	/// </summary>
	public static void SpecialStage(int plId)
	{
		if (GameManager.soPlayer[0] == null || GameManager.soPlayer[1] == null)
		{
			return;
		}

		if (GameManager.soStageWork[0] == null)
		{
			return;
		}

		for (int i = 0; i < 4; i++)
		{
			GameManager.soStageWork[i].SetActive(false);
		}
		GameManager.soStageWork[5].SetActive(false);

		Vector3 vec = GameManager.soPlayer[0].transform.position;

		GameManager.soStageWork[4].SetActive(true);
		GameManager.soStageWork[4].transform.position = vec;
	}

	/// <summary>
	/// ステージ移動処理
	/// </summary>
	public static void KoStage()
	{
		if (GameManager.soPlayer[0] == null || GameManager.soPlayer[1] == null)
		{
			return;
		}

		if (GameManager.soStageWork[0] == null)
		{
			return;
		}

		for (int i = 0; i < 4; i++)
		{
			GameManager.soStageWork[i].SetActive(false);
		}
		GameManager.soStageWork[4].SetActive(false);
		GameManager.soStageWork[5].SetActive(true);
		GameManager.soStageWork[5].transform.LookAt(GameManager.soCamera.transform.position);
	}

	/// <summary>
	/// ステージ消去処理
	/// </summary>
	public static void EraseStage()
	{
		for (int i = 0; i < 6; i++)
		{
			GameManager.soStageWork[i].SetActive(false);
		}
	}
}
