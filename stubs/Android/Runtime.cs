// Stands in for Mono.Android's Android.Runtime / Java.Interop peer basics that Java.Lang.Object needs (Jni.cs adds the JNI runtime to these namespaces).
using System;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	public static partial class Extensions
	{
		public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject
		{
			return (T)instance;
		}
	}
}

namespace Java.Interop
{
	public partial interface IJavaPeerable
	{
	}
}
