// Stand-in for UnityEngine.AndroidJavaClass (Unity engine): a Java class, for its static fields and methods.
namespace UnityEngine
{
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
