// Stand-in for the Google Mobile Ads Unity plug-in: its hidden game object that raises ad events on the main thread
// on the next frame, as the plug-in forwards them from the ad service. Not the real plug-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	internal class AdRunner : MonoBehaviour
	{
		private static AdRunner sRunner;
		private static readonly List<Action> sQueue = new List<Action>();

		public static void Later(Action action)
		{
			if (sRunner == null)
			{
				sQueue.Clear();
				GameObject go = new GameObject("GoogleMobileAds");
				DontDestroyOnLoad(go);
				sRunner = go.AddComponent<AdRunner>();
			}
			sQueue.Add(action);
		}

		void Update()
		{
			Action[] due = sQueue.ToArray();
			sQueue.Clear();
			foreach (Action a in due)
			{
				a();
			}
		}
	}
}
