// Stand-in for UnityEngine.AnimationCurve (Unity engine): the ease-in-out curve between two keys (flat tangents),
// clamped to the first and last key.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial class AnimationCurve
	{
		private float _timeStart;
		private float _valueStart;
		private float _timeEnd;
		private float _valueEnd;

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { _timeStart = timeStart, _valueStart = valueStart, _timeEnd = timeEnd, _valueEnd = valueEnd };
		}

		public float Evaluate(float time)
		{
			if (time <= _timeStart)
			{
				return _valueStart;
			}
			if (time >= _timeEnd)
			{
				return _valueEnd;
			}
			float t = (time - _timeStart) / (_timeEnd - _timeStart);
			return _valueStart + (_valueEnd - _valueStart) * t * t * (3f - 2f * t);
		}
	}
}
