// Per-frame callbacks: MainManager.Update calls RunUpdate once a frame, which calls every registered callback.
// MainMonoScript is the game's main MonoBehaviour (set in MainManager.Awake), the host of the framework's coroutines.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welrinex.GameBase.SDK
{
	public class FrameRefreshManager
	{
		public static readonly FrameRefreshManager Instance = new FrameRefreshManager();
		public MonoBehaviour MainMonoScript;
		private readonly List<Action> _updates = new List<Action>();

		public void AddUpdate(Action update)
		{
			if (!_updates.Contains(update))
			{
				_updates.Add(update);
			}
		}

		public void RemoveUpdate(Action update)
		{
			_updates.Remove(update);
		}

		public void RunUpdate()
		{
			// A callback may add or remove callbacks; one removed during this frame is not called any more.
			foreach (Action update in _updates.ToArray())
			{
				if (_updates.Contains(update))
				{
					update();
				}
			}
		}
	}
}
