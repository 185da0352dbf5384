// Stands in for Mono.Android's Java.Lang (Object and its handle table, Throwable as System.Exception, Runtime, JavaSystem, Thread, StringBuffer).
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	/// <summary>
	/// Every peer has a Handle; objects made here get a fresh one and are kept in a table of live
	/// managed objects (by handle), which the JNI runtime (Jni.cs, a partial of this class) can use.
	/// </summary>
	public partial class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly Dictionary<IntPtr, WeakReference<Object>> instances = new Dictionary<IntPtr, WeakReference<Object>>();
		static long lastHandle;

		IntPtr handle;

		public Object()
		{
			SetHandle(NewHandle(), JniHandleOwnership.DoNotTransfer);
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle(handle, transfer);
		}

		public IntPtr Handle
		{
			get { return handle; }
		}

		internal static IntPtr NewHandle()
		{
			return new IntPtr(System.Threading.Interlocked.Increment(ref lastHandle));
		}

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			lock (instances)
			{
				if (handle != IntPtr.Zero)
				{
					instances.Remove(handle);
				}
				handle = value;
				if (value != IntPtr.Zero)
				{
					instances[value] = new WeakReference<Object>(this);
					if (instances.Count >= purgeAt)
					{
						Purge();
					}
				}
			}
		}

		static int purgeAt = 1024;

		/// <summary>Drops the entries of objects already collected.</summary>
		static void Purge()
		{
			List<IntPtr> dead = new List<IntPtr>();
			foreach (KeyValuePair<IntPtr, WeakReference<Object>> e in instances)
			{
				Object o;
				if (!e.Value.TryGetTarget(out o))
				{
					dead.Add(e.Key);
				}
			}
			foreach (IntPtr h in dead)
			{
				instances.Remove(h);
			}
			purgeAt = Math.Max(1024, instances.Count * 2);
		}

		/// <summary>The live managed object registered under a handle, or null.</summary>
		internal static Object PeekObject(IntPtr handle)
		{
			lock (instances)
			{
				Object o;
				return instances.TryGetValue(handle, out WeakReference<Object> w) && w.TryGetTarget(out o) ? o : null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			SetHandle(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
		}
	}

	public partial class Enum : Object
	{
		public Enum(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}

	/// <summary>Java exceptions are .NET exceptions (as in Xamarin.Android).</summary>
	public partial class Throwable : System.Exception, IJavaObject, IJavaPeerable
	{
		readonly IntPtr handle = Object.NewHandle();

		public Throwable()
		{
		}

		public Throwable(string message) : base(message)
		{
		}

		public Throwable(string message, System.Exception cause) : base(message, cause)
		{
		}

		public IntPtr Handle
		{
			get { return handle; }
		}

		public void PrintStackTrace()
		{
			Console.Error.WriteLine(ToString());
		}

		public void Dispose()
		{
		}
	}

	public class Exception : Throwable
	{
		public Exception()
		{
		}

		public Exception(string message) : base(message)
		{
		}

		public Exception(string message, System.Exception cause) : base(message, cause)
		{
		}
	}

	public class Error : Throwable
	{
		public Error()
		{
		}

		public Error(string message) : base(message)
		{
		}
	}

	public class OutOfMemoryError : Error
	{
		public OutOfMemoryError()
		{
		}

		public OutOfMemoryError(string message) : base(message)
		{
		}
	}

	public class InterruptedException : Exception
	{
		public InterruptedException()
		{
		}

		public InterruptedException(string message) : base(message)
		{
		}
	}

	/// <summary>The process's memory as the VM would report it.</summary>
	public class Runtime : Object
	{
		static readonly Runtime current = new Runtime();

		Runtime()
		{
		}

		public static Runtime GetRuntime()
		{
			return current;
		}

		public long MaxMemory()
		{
			return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
		}

		/// <summary>The heap's committed size.</summary>
		public long TotalMemory()
		{
			return Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false));
		}

		/// <summary>The committed heap not in use.</summary>
		public long FreeMemory()
		{
			return TotalMemory() - GC.GetTotalMemory(false);
		}

		public static void RunFinalizersOnExit(bool value)
		{
		}
	}

	public static class JavaSystem
	{
		/// <summary>Ends the program, as System.exit ends the app's process.</summary>
		public static void Exit(int status)
		{
			Console.Out.Flush();
			System.Environment.Exit(status);
		}
	}

	public class Thread : Object
	{
		public static void Sleep(long millis)
		{
			System.Threading.Thread.Sleep((int)millis);
		}
	}

	public sealed class StringBuffer : Object
	{
		readonly System.Text.StringBuilder sb = new System.Text.StringBuilder();

		public StringBuffer()
		{
		}

		public StringBuffer Append(string s)
		{
			lock (sb)
			{
				sb.Append(s);
			}
			return this;
		}

		public override string ToString()
		{
			lock (sb)
			{
				return sb.ToString();
			}
		}
	}
}
