/*
 * Exposes two integer constants of a Java class to .NET and lets .NET code create or wrap
 * instances of it. The constants are C# compile-time values. Every other member works through the
 * shared _members table, which ties this type to its JNI class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth {

	/// <summary>
	///  
	///                  定数クラス<br>
	///                 定数クラス<br>
	/// </summary>
	[global::Android.Runtime.Register ("com/garnorex/auth/AuthConst", DoNotGenerateAcw=true)]
	public class AuthConst : global::Java.Lang.Object {

		/// <summary>
		/// Because both values are const, compilation copies them into calling code, so callers
		/// keep these numbers even if the Java class holds others.
		/// </summary>
		[Register ("TIMEOUT_VALUE")]
		public const int TimeoutValue = 5000;
		[Register ("WAITFORSERVER")]
		public const int Waitforserver = 1000;
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected AuthConst (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/package[@name='com.garnorex.auth']/class[@name='AuthConst']/constructor[@name='AuthConst' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AuthConst () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java object is bound to this wrapper, so the
			// constructor skips making a second one.
			if (Handle != IntPtr.Zero)
				return;

			JniObjectReference o;
					o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
							SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
		/// <summary>
		/// Every JNI lookup in this class resolves through this class name. If it does not match
		/// the Java class, those lookups fail.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/garnorex/auth/AuthConst", typeof (AuthConst));
	}
}
