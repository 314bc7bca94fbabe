// Stand-in for the Facebook SDK for Unity 6.x: its hidden game object that hands replies back on the main thread,
// a frame or more after the call, as the SDK's own callbacks arrive. Not the real SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class FBRunner : MonoBehaviour
{
	private struct Pending
	{
		public int mDue;
		public Action mAction;
	}

	private static FBRunner sRunner;
	private static int sTick;
	private static readonly List<Pending> sQueue = new List<Pending>();

	/// <summary>Runs the action on the main thread after the given number of frames.</summary>
	public static void Later(int frames, Action action)
	{
		if (sRunner == null)
		{
			// A runner gone with its scene takes the replies it still held.
			sQueue.Clear();
			GameObject go = new GameObject("FacebookSDK");
			DontDestroyOnLoad(go);
			sRunner = go.AddComponent<FBRunner>();
		}
		Pending p;
		p.mDue = sTick + frames;
		p.mAction = action;
		sQueue.Add(p);
	}

	void Update()
	{
		sTick++;
		// Due actions are taken out before any of them runs, so a callback may queue new ones.
		List<Action> due = new List<Action>();
		for (int i = 0; i < sQueue.Count; )
		{
			if (sQueue[i].mDue <= sTick)
			{
				due.Add(sQueue[i].mAction);
				sQueue.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
		foreach (Action a in due)
		{
			a();
		}
	}
}
