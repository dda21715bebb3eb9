using UnityEngine;

namespace Other
{
	/// <summary>
	/// A patrol route: points evenly spread on a circle round the world origin (the raft) at
	/// water level. The circle's radius follows the raft's size through SetSizeArea.
	/// </summary>
	public class Waypoints : MonoBehaviour
	{
		[SerializeField] private int _count = 8;
		[SerializeField] private float _radius = 12f;
		[SerializeField] private float _margin = 6f;

		private int _current;

		public Vector3 GetPoint(int index)
		{
			float angle = Mathf.PI * 2f * (index % _count) / _count;
			return new Vector3(Mathf.Cos(angle) * _radius, 0f, Mathf.Sin(angle) * _radius);
		}

		public Vector3 GetCurrentPoint()
		{
			return GetPoint(_current);
		}

		public Vector3 GetNextPoint()
		{
			_current = (_current + 1) % _count;
			return GetPoint(_current);
		}

		/// <summary>
		/// The route keeps _margin units clear of an area of the given radius.
		/// </summary>
		public void SetSizeArea(float size)
		{
			_radius = size + _margin;
		}
	}
}
