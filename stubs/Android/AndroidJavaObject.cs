// Stand-in for UnityEngine.AndroidJavaObject (Unity engine): a reference to a Java object. This is not Android:
// there is no Java VM, only the few platform objects the game reaches, modelled as a device with no other apps
// installed. Any other member is missing here and throws, as a missing Java member does.
using System;

namespace UnityEngine
{
	public partial class AndroidJavaObject
	{
		private const string UnityPlayer = "com.unity3d.player.UnityPlayer";
		private const string Activity = "android.app.Activity";
		private const string PackageManager = "android.content.pm.PackageManager";

		internal AndroidJavaObject(string className)
		{
			ClassName = className;
		}

		/// <summary>The Java class this object is an instance of (or the class itself, for AndroidJavaClass).</summary>
		private string ClassName { get; }

		public T Get<T>(string fieldName)
		{
			return (T)Member(fieldName, false);
		}

		public T GetStatic<T>(string fieldName)
		{
			return (T)Member(fieldName, true);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return (T)Member(methodName, false);
		}

		public void Call(string methodName, params object[] args)
		{
			Member(methodName, false);
		}

		private object Member(string name, bool isStatic)
		{
			var member = ClassName + "." + name;
			switch (member)
			{
				case UnityPlayer + ".currentActivity" when isStatic:
					return new AndroidJavaObject(Activity);
				case Activity + ".getPackageManager" when !isStatic:
					return new AndroidJavaObject(PackageManager);
				case PackageManager + ".getLaunchIntentForPackage" when !isStatic:
					// No other app is installed on this device, so no package has a launch intent.
					return null;
				default:
					throw new NotSupportedException("No Java member " + member + " on this platform.");
			}
		}
	}
}
