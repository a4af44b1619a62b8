// Repeating timers in game seconds: Add registers a callback with its interval and gives its id, Start and Stop switch it on and off.
// The timers are run each frame by FrameRefreshManager.
using System.Collections.Generic;
using UnityEngine;

namespace Welrinex.GameBase.SDK
{
	public class TimerManager
	{
		public static readonly TimerManager Instance = new TimerManager();

		private class Timer
		{
			public TimerEvent callback;
			public int interval;
			public bool running;
			public float next;
		}

		private readonly Dictionary<int, Timer> _timers = new Dictionary<int, Timer>();
		private int _lastId;
		private bool _attached;

		public int Add(TimerEvent callback, int interval)
		{
			return Add(callback, interval, true);
		}

		public int Add(TimerEvent callback, int interval, bool start)
		{
			Timer timer = new Timer();
			timer.callback = callback;
			timer.interval = interval;
			int id = ++_lastId;
			_timers[id] = timer;
			if (!_attached)
			{
				FrameRefreshManager.Instance.AddUpdate(Update);
				_attached = true;
			}
			if (start)
			{
				Start(id);
			}
			return id;
		}

		public void Start(int id)
		{
			Timer timer;
			if (_timers.TryGetValue(id, out timer) && !timer.running)
			{
				timer.running = true;
				timer.next = Time.time + timer.interval;
			}
		}

		public void Stop(int id)
		{
			Timer timer;
			if (_timers.TryGetValue(id, out timer))
			{
				timer.running = false;
			}
		}

		private void Update()
		{
			float now = Time.time;
			foreach (Timer timer in new List<Timer>(_timers.Values))
			{
				if (timer.running && now >= timer.next)
				{
					timer.next = now + timer.interval;
					timer.callback();
				}
			}
		}
	}
}
