// Stand-in for UnityEngine.LineRenderer (Unity engine): keeps the line's points; nothing is drawn.
using System;

namespace UnityEngine
{
	public partial class LineRenderer : Component
	{
		private Vector3[] _positions = new Vector3[2];

		public int positionCount
		{
			get => _positions.Length;
			set => Array.Resize(ref _positions, Math.Max(0, value));
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= _positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			_positions[index] = position;
		}
	}
}
