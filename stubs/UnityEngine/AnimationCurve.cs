// Stand-in of the Unity engine: Keyframe and AnimationCurve (linear between keys, clamped at the ends).
namespace UnityEngine
{
	/// <summary>
	/// Unity eases between these flat-tangent keys, unlike this straight line: (0,0),(1,1) gives
	/// 0.25 at 0.25.
	/// </summary>
	public struct Keyframe
	{
		public Keyframe(float time, float value) { this.time = time; this.value = value; }

		public float time { get; set; }
		public float value { get; set; }
	}

	public class AnimationCurve
	{
		private readonly Keyframe[] _keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			_keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
			System.Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
		}

		public float Evaluate(float time)
		{
			if (_keys.Length == 0) return 0f;
			if (time <= _keys[0].time) return _keys[0].value;
			for (int i = 1; i < _keys.Length; i++)
			{
				Keyframe a = _keys[i - 1], b = _keys[i];
				if (time <= b.time)
				{
					float span = b.time - a.time;
					return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
				}
			}
			return _keys[_keys.Length - 1].value;
		}
	}
}
