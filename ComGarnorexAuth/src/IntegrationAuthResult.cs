/*
 * Wraps the Java class com/garnorex/auth/IntegrationAuthResult so managed code can build one and
 * read its master token, platform, platform token and result type. Construction goes through JNI
 * in three steps: arguments are turned into JNI references, the Java object is allocated and its
 * handle adopted by this wrapper, and then the Java constructor runs. Each property getter calls
 * the matching Java getter through the shared _members table, using a "name.signature" key. The
 * static n_ methods carry calls the other way, so Java can reach a managed override of a getter
 * and get a new JNI reference back.
 */
using System;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;


namespace Com.Garnorex.Auth {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResult']"
	[global::Android.Runtime.Register ("com/garnorex/auth/IntegrationAuthResult", DoNotGenerateAcw=true)]
	public class IntegrationAuthResult : global::Java.Lang.Object {
		/// <summary>
		/// JNI class handle read from the shared _members table, so other bindings can refer to
		/// this Java class.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the per-class member table to the Java.Lang.Object base, so members inherited from
		/// the base resolve against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Same peer reference as class_ref, reported to the base class as the bound Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type that _members was created for, which is always IntegrationAuthResult, even
		/// in a subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer decides whether this wrapper takes
		/// over the given reference or leaves it with the caller.
		/// </summary>
		protected IntegrationAuthResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached Java-to-managed callback for getMasterToken; it stays null until
		/// GetGetMasterTokenHandler is first called.
		/// </summary>
		static Delegate cb_getMasterToken;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on MasterToken names this method, so the binding runtime can wire
		/// a managed override to Java; the delegate is built once and then reused.
		/// </summary>
		static Delegate GetGetMasterTokenHandler ()
		{
			if (cb_getMasterToken == null)
				cb_getMasterToken = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMasterToken);
			return cb_getMasterToken;
		}

		static IntPtr n_GetMasterToken (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed wrapper for the Java receiver; DoNotTransfer leaves the caller's
			// reference untouched.
			global::Com.Garnorex.Auth.IntegrationAuthResult __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the virtual property, so a subclass override runs, and returns a new Java
			// string reference to the JNI caller.
			return JNIEnv.NewString (__this.MasterToken);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResult']/constructor[@name='IntegrationAuthResult' and count(parameter)=1 and parameter[1][@type='com.garnorex.auth.IntegrationAuthResultType']]"
		[Register (".ctor", "(Lcom/garnorex/auth/IntegrationAuthResultType;)V", "")]
		public unsafe IntegrationAuthResult (global::Com.Garnorex.Auth.IntegrationAuthResultType p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java peer exists, so creating a second Java
			// object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			// JNI signature of the one-argument Java constructor, also used as the lookup key for
			// that constructor.
			const string __id = "(Lcom/garnorex/auth/IntegrationAuthResultType;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null p0 goes to Java as a null reference; otherwise the wrapper's existing
				// handle is passed without creating a new reference.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Passes the runtime type, not IntegrationAuthResult itself, so the Java class to
				// allocate follows the actual managed class.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// Adopts the new local reference; from here on this wrapper owns the Java object's
				// handle.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same signature and arguments, only after the
				// handle has been set.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps p0 reachable until the JNI calls finish, because the argument slot holds
				// only its raw handle.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResult']/constructor[@name='IntegrationAuthResult' and count(parameter)=4 and parameter[1][@type='com.garnorex.auth.IntegrationAuthResultType'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register (".ctor", "(Lcom/garnorex/auth/IntegrationAuthResultType;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe IntegrationAuthResult (global::Com.Garnorex.Auth.IntegrationAuthResultType p0, string p1, string p2, string p3)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The three strings become Java string local references before the call; the finally
			// block deletes them whether construction succeeds or throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			const string __id = "(Lcom/garnorex/auth/IntegrationAuthResultType;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
			try {
				// Four slots in Java parameter order: result type, then p1, p2 and p3.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (native_p3);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// The string references are deleted only after FinishCreateInstance has used them;
				// the Java object keeps its own references to any strings it stores.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate cb_getPlatform;
#pragma warning disable 0169
		static Delegate GetGetPlatformHandler ()
		{
			if (cb_getPlatform == null)
				cb_getPlatform = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPlatform);
			return cb_getPlatform;
		}

		/// <summary>
		/// Java entry point for a managed override of Platform; it works the same way as
		/// n_GetMasterToken.
		/// </summary>
		static IntPtr n_GetPlatform (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Garnorex.Auth.IntegrationAuthResult __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Platform);
		}
#pragma warning restore 0169

		static Delegate cb_getPlatformToken;
#pragma warning disable 0169
		static Delegate GetGetPlatformTokenHandler ()
		{
			if (cb_getPlatformToken == null)
				cb_getPlatformToken = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPlatformToken);
			return cb_getPlatformToken;
		}

		/// <summary>
		/// Java entry point for a managed override of PlatformToken; it returns a new Java string
		/// reference.
		/// </summary>
		static IntPtr n_GetPlatformToken (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Garnorex.Auth.IntegrationAuthResult __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.PlatformToken);
		}
#pragma warning restore 0169

		static Delegate cb_getResultType;
#pragma warning disable 0169
		static Delegate GetGetResultTypeHandler ()
		{
			if (cb_getResultType == null)
				cb_getResultType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetResultType);
			return cb_getResultType;
		}

		static IntPtr n_GetResultType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Garnorex.Auth.IntegrationAuthResult __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The result is an enum object, not a string, so it returns a new local reference to
			// that object's Java handle.
			return JNIEnv.ToLocalJniHandle (__this.ResultType);
		}
#pragma warning restore 0169

		/// <summary>
		/// Member table keyed by the JNI class name; every constructor, getter and handler lookup
		/// in this class goes through it.
		/// </summary>
		private static readonly JniPeerMembers _members =  new XAPeerMembers ("com/garnorex/auth/IntegrationAuthResult", typeof (IntegrationAuthResult));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResult']/method[@name='getMasterToken' and count(parameter)=0]"
		public virtual unsafe string MasterToken {
			// The third Register argument names the handler method that supplies this getter's
			// callback to Java.
			[Register ("getMasterToken", "()Ljava/lang/String;", "GetGetMasterTokenHandler")]
			get {
				const string __id = "getMasterToken.()Ljava/lang/String;";
				try {
					// Calls the Java getter with no arguments and gets back a local reference to
					// the string.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Copies the Java string into a managed string and takes over the local
					// reference, so nothing is left to delete.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResult']/method[@name='getPlatform' and count(parameter)=0]"
		public virtual unsafe string Platform {
			[Register ("getPlatform", "()Ljava/lang/String;", "GetGetPlatformHandler")]
			get {
				const string __id = "getPlatform.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResult']/method[@name='getPlatformToken' and count(parameter)=0]"
		public virtual unsafe string PlatformToken {
			[Register ("getPlatformToken", "()Ljava/lang/String;", "GetGetPlatformTokenHandler")]
			get {
				const string __id = "getPlatformToken.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResult']/method[@name='getResultType' and count(parameter)=0]"
		public virtual unsafe global::Com.Garnorex.Auth.IntegrationAuthResultType ResultType {
			[Register ("getResultType", "()Lcom/garnorex/auth/IntegrationAuthResultType;", "GetGetResultTypeHandler")]
			get {
				const string __id = "getResultType.()Lcom/garnorex/auth/IntegrationAuthResultType;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Wraps the returned enum constant, taking over the local reference from the
					// call.
					return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResultType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

	}
}
