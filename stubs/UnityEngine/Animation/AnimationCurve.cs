// Stand-in for UnityEngine.AnimationCurve (Unity engine): keys with tangents, evaluated as Hermite segments and
// clamped to the first and last key.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public partial class AnimationCurve
	{
		private readonly List<Key> _keys = new List<Key>();

		private struct Key
		{
			public float Time;
			public float Value;
			public float InTangent;
			public float OutTangent;
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			var curve = new AnimationCurve();
			curve._keys.Add(new Key { Time = timeStart, Value = valueStart });
			curve._keys.Add(new Key { Time = timeEnd, Value = valueEnd });
			return curve;
		}

		public float Evaluate(float time)
		{
			if (_keys.Count == 0)
			{
				return 0f;
			}
			if (time <= _keys[0].Time)
			{
				return _keys[0].Value;
			}
			for (int i = 1; i < _keys.Count; i++)
			{
				Key a = _keys[i - 1];
				Key b = _keys[i];
				if (time <= b.Time)
				{
					float dt = b.Time - a.Time;
					float t = (time - a.Time) / dt;
					float t2 = t * t;
					float t3 = t2 * t;
					return (2f * t3 - 3f * t2 + 1f) * a.Value + (t3 - 2f * t2 + t) * dt * a.OutTangent
						+ (-2f * t3 + 3f * t2) * b.Value + (t3 - t2) * dt * b.InTangent;
				}
			}
			return _keys[_keys.Count - 1].Value;
		}
	}
}
