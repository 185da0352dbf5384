/*
 * Binds a sealed Java class that publishes a build type, a debug flag and a library package name
 * as C# constants, and supports creating or wrapping its instances. Since the three values are
 * const, they are inlined into compiled callers and never read from Java at runtime. Instance
 * creation and type lookups all go through the shared _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth {

	// Metadata.xml XPath class reference: path="/package[@name='com.garnorex.auth']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/garnorex/auth/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[Register ("BUILD_TYPE")]
		public const string BuildType = "release";

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[Register ("DEBUG")]
		public const bool Debug = (bool) false;

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='BuildConfig']/field[@name='LIBRARY_PACKAGE_NAME']"
		[Register ("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = "com.garnorex.auth";
		/// <summary>
		/// Returns the JNI class handle held by _members. It is internal, so only code in this
		/// assembly can reach the raw class reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning _members makes the base Java.Lang.Object resolve its JNI field and method
		/// lookups against this class rather than java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this reports the Java class handle and the managed type
		/// that this binding stands for.
		/// </summary>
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

		/// <summary>
		/// The constructor is internal, so only this assembly can wrap an existing Java reference.
		/// The transfer value tells the base whether the wrapper takes over that reference.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/package[@name='com.garnorex.auth']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If the base constructor left a handle bound, a Java object already exists and no new
			// one is allocated.
			if (Handle != IntPtr.Zero)
				return;

			JniObjectReference o;
					// StartCreateInstance allocates the Java object and SetHandle stores it, then
					// FinishCreateInstance runs the no-argument Java constructor. The handle must
					// be set first because the finish step targets this.
					o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
							SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
		/// <summary>
		/// This is built during type initialization, and its class-name string is the one every
		/// lookup in this class uses.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/garnorex/auth/BuildConfig", typeof (BuildConfig));
	}
}
