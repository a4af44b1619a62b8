// Stand-in of the Unity engine: Animator, Animation, their clips and controllers, AudioSource and AudioClip; they keep their state and play nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Play only sets isPlaying, which stays true until Stop (for good on Animation), where Unity
	/// clears it when a non-looping clip ends.
	/// </summary>
	public sealed class RuntimeAnimatorController : Object
	{
		internal RuntimeAnimatorController() { }
	}

	public sealed class AnimationClip : Object
	{
		internal AnimationClip() { }
	}

	public enum WrapMode
	{
		Once = 1
	}

	public sealed class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		/// <summary>
		/// One layer whenever a controller is set, where Unity counts the controller's layers.
		/// </summary>
		public int layerCount { get { return runtimeAnimatorController == null ? 0 : 1; } }

		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get; private set; }
		public bool Play(string animation) { isPlaying = true; return true; }
		public IEnumerator GetEnumerator() { yield break; }
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip() { }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public float maxDistance { get; set; } = 500f;
		public AudioClip lastOneShot { get; private set; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
	}

	public sealed class AudioListener : Behaviour
	{
	}
}
