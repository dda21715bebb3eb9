// Stand-in for UnityEngine.GradientAlphaKey (Unity engine): an alpha at a time in a Gradient.
namespace UnityEngine
{
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}
}
