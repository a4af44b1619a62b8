// The player's sound switches (SettingWindow): Start applies the saved ones to SoundManager at launch; StartUpBg and
// StartUpEffect set a switch (true = off) and keep it in PlayerPrefs for the next runs.
using UnityEngine;

namespace Welrinex.GameBase.SDK
{
	public class SoundGlobalManager
	{
		public static readonly SoundGlobalManager Instance = new SoundGlobalManager();
		private const string STOP_BG_KEY = "sound_stop_bg";
		private const string STOP_EFFECT_KEY = "sound_stop_effect";

		public void Start()
		{
			SoundManager.Instance.StopBg = PlayerPrefs.GetInt(STOP_BG_KEY, 0) == 1;
			SoundManager.Instance.StopEffect = PlayerPrefs.GetInt(STOP_EFFECT_KEY, 0) == 1;
		}

		public void StartUpBg(bool stop)
		{
			SoundManager.Instance.StopBg = stop;
			Save(STOP_BG_KEY, stop);
		}

		public void StartUpEffect(bool stop)
		{
			SoundManager.Instance.StopEffect = stop;
			Save(STOP_EFFECT_KEY, stop);
		}

		private void Save(string key, bool stop)
		{
			PlayerPrefs.SetInt(key, stop ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
