/*
 * Implements INativeBridge by forwarding each call, by Java method name and arguments, to the
 * wrapped AndroidJavaObject.
 */
using Extentons.NativeBridge;
using UnityEngine;

namespace Extentons.Bridge
{
	/// <summary>
	/// Bridge to a Java object on Android.
	/// </summary>
	public class AndroidBridge : INativeBridge
	{
		private readonly AndroidJavaObject _target;

		public AndroidBridge(AndroidJavaObject target)
		{
			_target = target;
		}

		public void Invoke(string method, params object[] args)
		{
			_target.Call(method, args);
		}

		public T Invoke<T>(string method, params object[] args)
		{
			// T is the Java method's return type as AndroidJavaObject.Call<T> converts it.
			return _target.Call<T>(method, args);
		}
	}
}
