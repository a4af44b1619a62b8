// Plays sounds on the AudioSource of the object they belong to: one background music at a time (a new one replaces it),
// effects as one-shots (or looping when asked). StopBg, StopEffect and StopAll switch music, effects or all sound off
// and back on; the music that was switched off starts again when it is switched on.
using System.Collections.Generic;
using UnityEngine;

namespace Welrinex.GameBase.SDK
{
	public class SoundManager
	{
		public static readonly SoundManager Instance = new SoundManager();
		private bool _stopAll;
		private bool _stopBg;
		private bool _stopEffect;
		private AudioSource _bgSource;
		private bool _bgPlaying;
		private readonly List<AudioSource> _loopEffects = new List<AudioSource>();
		private AudioListener _listener;

		public bool StopAll
		{
			get { return _stopAll; }
			set { _stopAll = value; Refresh(); }
		}

		public bool StopBg
		{
			get { return _stopBg; }
			set { _stopBg = value; Refresh(); }
		}

		public bool StopEffect
		{
			get { return _stopEffect; }
			set { _stopEffect = value; Refresh(); }
		}

		public void Play(SoundVO vo, GameObject obj)
		{
			if (!vo.isBg && (_stopAll || _stopEffect))
			{
				return;
			}
			AudioClip clip;
			if (vo.type == "resource")
			{
				clip = Resources.Load(vo.path, typeof(AudioClip)) as AudioClip;
			}
			else
			{
				DownLoadVO dvo = new DownLoadVO();
				dvo.name = vo.name;
				dvo.path = vo.path;
				dvo.type = vo.type;
				clip = ResourceLoadManager.Instance.GetObject(dvo) as AudioClip;
			}
			if (clip == null)
			{
				return;
			}
			AudioSource source = obj.GetComponent<AudioSource>();
			if (source == null)
			{
				source = obj.AddComponent<AudioSource>();
			}
			source.maxDistance = vo.distance;
			if (vo.isBg)
			{
				if (_bgSource != null)
				{
					_bgSource.Stop();
				}
				_bgSource = source;
				source.clip = clip;
				source.loop = vo.loop;
				source.volume = vo.volume;
				_bgPlaying = !_stopAll && !_stopBg;
				if (_bgPlaying)
				{
					source.Play();
				}
			}
			else if (vo.loop)
			{
				source.clip = clip;
				source.loop = true;
				source.volume = vo.volume;
				source.Play();
				_loopEffects.Add(source);
			}
			else
			{
				source.PlayOneShot(clip, vo.volume);
			}
		}

		// The object that hears the sounds: its AudioListener is the only one enabled.
		public void SetAudioListener(GameObject obj)
		{
			AudioListener listener = obj.GetComponent<AudioListener>();
			if (listener == null)
			{
				listener = obj.AddComponent<AudioListener>();
			}
			if (_listener != null && _listener != listener)
			{
				_listener.enabled = false;
			}
			listener.enabled = true;
			_listener = listener;
		}

		private void Refresh()
		{
			bool bgOn = !_stopAll && !_stopBg;
			if (_bgSource != null && bgOn != _bgPlaying)
			{
				if (bgOn)
				{
					_bgSource.Play();
				}
				else
				{
					_bgSource.Stop();
				}
			}
			_bgPlaying = bgOn;
			if (_stopAll || _stopEffect)
			{
				foreach (AudioSource source in _loopEffects)
				{
					if (source != null)
					{
						source.Stop();
					}
				}
				_loopEffects.Clear();
			}
		}
	}
}
