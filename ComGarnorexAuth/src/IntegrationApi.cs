/*
 * Lets managed code call the instance methods of a Java authentication class, and lets Java calls
 * on those methods reach managed overrides. Each Java method has two paths that meet at one public
 * virtual method. Going out, that method wraps its string arguments as JNI local references, packs
 * them with any booleans into a stack buffer, and invokes the Java method through the shared
 * static _members table. Coming in, the static n_ method, reached through a lazily cached
 * delegate, unwraps Java's arguments and calls the same virtual method. An instance needs a live
 * Java handle, from either constructor, before any method is called.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth {
	/// <java-name>
	/// com/garnorex/auth/IntegrationApi
	/// </java-name>
	[global::Android.Runtime.Register ("com/garnorex/auth/IntegrationApi", DoNotGenerateAcw=true)]
	public class IntegrationApi : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI handle of the Java class, read from the shared _members table; it is static, so
		/// it names the class itself, not any instance.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the per-type _members table makes the base Java.Lang.Object resolve methods
		/// against this class's Java type instead of its own.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the Java class and managed type this binding
		/// stands for; the runtime compares them with an object's real type to tell an instance of
		/// this class from one of a managed subclass.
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
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether
		/// this wrapper takes over javaReference or leaves it with the caller, and no Java
		/// constructor runs on this path.
		/// </summary>
		protected IntegrationApi (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}


		//
		// 連携版　認証系処理
		//

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe IntegrationApi ()
			: base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already non-zero when the runtime attached a Java instance to this object
			// before the constructor body ran, as when Java itself created the object; a second
			// Java object must not be made then.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() lets a managed subclass get an instance of its own generated Java
			// type rather than com/garnorex/auth/IntegrationApi.
			global::Java.Interop.JniObjectReference peerReference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The wrapper takes over the local reference from StartCreateInstance, and the handle
			// has to be set before FinishCreateInstance, which runs the Java constructor on this
			// object.
			SetHandle (peerReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			// "()V" is the JNI signature of a constructor taking nothing and must match the one
			// passed to StartCreateInstance.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Holds the delegate Java calls for checkIntegrationAuth; it stays null until the handler
		/// getter first runs, then is reused for the rest of the process.
		/// </summary>
		static Delegate cb_checkIntegrationAuth_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Found by the runtime through the name in the Register attribute of CheckIntegrationAuth,
		/// not by direct calls; JNINativeWrapper.CreateDelegate wraps the n_ method so managed
		/// exceptions go through the runtime's handling instead of crossing into Java frames.
		/// </summary>
		static Delegate GetCheckIntegrationAuth_Ljava_lang_String_Handler ()
		{
			// The check and assignment are not locked, so two threads arriving together may each
			// build a delegate; the later assignment stays, and both delegates call the same
			// method.
			if (cb_checkIntegrationAuth_Ljava_lang_String_ == null)
				cb_checkIntegrationAuth_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_CheckIntegrationAuth_Ljava_lang_String_);
			return cb_checkIntegrationAuth_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point when Java calls checkIntegrationAuth on an object that has a managed peer:
		/// it finds that peer without taking ownership of native__this, copies the Java string into
		/// a managed one, and calls the virtual method, so a managed override gives Java its
		/// answer.
		/// </summary>
		static bool n_CheckIntegrationAuth_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationApi> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer leaves native_p0 with the Java caller; JNI frees that reference when
			// this native call returns.
			string p0 = Android.Runtime.JNIEnv.GetString (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			bool __ret = __this.CheckIntegrationAuth (p0);
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// JNI signature "(Ljava/lang/String;)Z" means one String argument and a boolean result;
		/// the third value names the handler getter above, which binds Java's call to
		/// n_CheckIntegrationAuth_Ljava_lang_String_.
		/// </summary>
		[global::Android.Runtime.Register ("checkIntegrationAuth", "(Ljava/lang/String;)Z", "GetCheckIntegrationAuth_Ljava_lang_String_Handler")]
		public virtual unsafe bool CheckIntegrationAuth (string p0)
		{
			// A new local reference owned by this method and released in finally, whether the Java
			// call returns or throws.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				// Argument buffer on the stack, valid only during this call; its length and slot
				// order must match the signature, here one String.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// The "name.signature" key selects the cached Java method in _members; on an
				// instance of a managed subclass the invoker calls this class's Java method
				// non-virtually, so an override that calls base does not loop back into itself.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("checkIntegrationAuth.(Ljava/lang/String;)Z", this, __args);
				return __rm;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for getIntegrationAuth, filled on first use by the getter below.
		/// </summary>
		static Delegate cb_getIntegrationAuth_Ljava_lang_String_Ljava_lang_String_Z;
#pragma warning disable 0169
		static Delegate GetGetIntegrationAuth_Ljava_lang_String_Ljava_lang_String_ZHandler ()
		{
			if (cb_getIntegrationAuth_Ljava_lang_String_Ljava_lang_String_Z == null)
				cb_getIntegrationAuth_Ljava_lang_String_Ljava_lang_String_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLZ_L) n_GetIntegrationAuth_Ljava_lang_String_Ljava_lang_String_Z);
			return cb_getIntegrationAuth_Ljava_lang_String_Ljava_lang_String_Z;
		}

		/// <summary>
		/// Java-to-managed entry for getIntegrationAuth: both strings are read without taking their
		/// references, the boolean arrives as is, and the managed result goes back as a fresh local
		/// reference that JNI drops once this native frame returns.
		/// </summary>
		static IntPtr n_GetIntegrationAuth_Ljava_lang_String_Ljava_lang_String_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, bool p2)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationApi> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = Android.Runtime.JNIEnv.GetString (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p1 = Android.Runtime.JNIEnv.GetString (native_p1, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Garnorex.Auth.IntegrationAuthResult __ret = __this.GetIntegrationAuth (p0, p1, p2);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature: two Strings and a boolean in, an IntegrationAuthResult out; p0, p1 and p2
		/// fill slots 0, 1 and 2 below in that order.
		/// </summary>
		[global::Android.Runtime.Register ("getIntegrationAuth", "(Ljava/lang/String;Ljava/lang/String;Z)Lcom/garnorex/auth/IntegrationAuthResult;", "GetGetIntegrationAuth_Ljava_lang_String_Ljava_lang_String_ZHandler")]
		public virtual unsafe global::Com.Garnorex.Auth.IntegrationAuthResult GetIntegrationAuth (string p0, string p1, bool p2)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				// Booleans go in by value; only the String arguments need local references and
				// cleanup.
				__args [2] = new JniArgumentValue (p2);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getIntegrationAuth.(Ljava/lang/String;Ljava/lang/String;Z)Lcom/garnorex/auth/IntegrationAuthResult;", this, __args);
				// TransferLocalRef hands the returned reference to the wrapping call, which
				// releases it after finding or creating the managed peer, so no local reference is
				// left per call.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResult> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both argument references are freed in finally, so a Java exception does not
				// leave them filling the thread's local-reference table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for getIntegrationAuthWithFacebook, the variant taking a second boolean.
		/// </summary>
		static Delegate cb_getIntegrationAuthWithFacebook_Ljava_lang_String_Ljava_lang_String_ZZ;
#pragma warning disable 0169
		static Delegate GetGetIntegrationAuthWithFacebook_Ljava_lang_String_Ljava_lang_String_ZZHandler ()
		{
			if (cb_getIntegrationAuthWithFacebook_Ljava_lang_String_Ljava_lang_String_ZZ == null)
				cb_getIntegrationAuthWithFacebook_Ljava_lang_String_Ljava_lang_String_ZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLZZ_L) n_GetIntegrationAuthWithFacebook_Ljava_lang_String_Ljava_lang_String_ZZ);
			return cb_getIntegrationAuthWithFacebook_Ljava_lang_String_Ljava_lang_String_ZZ;
		}

		/// <summary>
		/// Same flow as the getIntegrationAuth entry point plus one more boolean; p2 and p3 keep
		/// their Java signature positions when passed to the managed method.
		/// </summary>
		static IntPtr n_GetIntegrationAuthWithFacebook_Ljava_lang_String_Ljava_lang_String_ZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, bool p2, bool p3)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationApi> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = Android.Runtime.JNIEnv.GetString (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p1 = Android.Runtime.JNIEnv.GetString (native_p1, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Garnorex.Auth.IntegrationAuthResult __ret = __this.GetIntegrationAuthWithFacebook (p0, p1, p2, p3);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// The trailing "ZZ" in the signature means two booleans after the two Strings; the result
		/// type matches GetIntegrationAuth.
		/// </summary>
		[global::Android.Runtime.Register ("getIntegrationAuthWithFacebook", "(Ljava/lang/String;Ljava/lang/String;ZZ)Lcom/garnorex/auth/IntegrationAuthResult;", "GetGetIntegrationAuthWithFacebook_Ljava_lang_String_Ljava_lang_String_ZZHandler")]
		public virtual unsafe global::Com.Garnorex.Auth.IntegrationAuthResult GetIntegrationAuthWithFacebook (string p0, string p1, bool p2, bool p3)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				// Four slots: two string references, then the two booleans; JNI does not check
				// which boolean sits where, so swapped slots would pass wrong values without
				// error.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getIntegrationAuthWithFacebook.(Ljava/lang/String;Ljava/lang/String;ZZ)Lcom/garnorex/auth/IntegrationAuthResult;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResult> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for getIntegrationAuthWithFacebookRegister, the widest of the auth
		/// variants.
		/// </summary>
		static Delegate cb_getIntegrationAuthWithFacebookRegister_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZ;
#pragma warning disable 0169
		static Delegate GetGetIntegrationAuthWithFacebookRegister_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZHandler ()
		{
			if (cb_getIntegrationAuthWithFacebookRegister_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZ == null)
				cb_getIntegrationAuthWithFacebookRegister_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLZZ_L) n_GetIntegrationAuthWithFacebookRegister_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZ);
			return cb_getIntegrationAuthWithFacebookRegister_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZ;
		}

		/// <summary>
		/// Copies four Java strings into managed ones, each left owned by Java, and passes the two
		/// booleans unchanged.
		/// </summary>
		static IntPtr n_GetIntegrationAuthWithFacebookRegister_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, bool p4, bool p5)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationApi> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = Android.Runtime.JNIEnv.GetString (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p1 = Android.Runtime.JNIEnv.GetString (native_p1, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p2 = Android.Runtime.JNIEnv.GetString (native_p2, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p3 = Android.Runtime.JNIEnv.GetString (native_p3, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Garnorex.Auth.IntegrationAuthResult __ret = __this.GetIntegrationAuthWithFacebookRegister (p0, p1, p2, p3, p4, p5);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature: four Strings then two booleans in, an IntegrationAuthResult out.
		/// </summary>
		[global::Android.Runtime.Register ("getIntegrationAuthWithFacebookRegister", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ZZ)Lcom/garnorex/auth/IntegrationAuthResult;", "GetGetIntegrationAuthWithFacebookRegister_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ZZHandler")]
		public virtual unsafe global::Com.Garnorex.Auth.IntegrationAuthResult GetIntegrationAuthWithFacebookRegister (string p0, string p1, string p2, string p3, bool p4, bool p5)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			IntPtr native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
			try {
				// Six slots: indexes 0 to 3 hold the string references in p0 to p3 order, 4 and 5
				// hold p4 and p5.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (p4);
				__args [5] = new JniArgumentValue (p5);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getIntegrationAuthWithFacebookRegister.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ZZ)Lcom/garnorex/auth/IntegrationAuthResult;", this, __args);
				// The returned reference is taken over and released here, as in the other
				// object-returning methods.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResult> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// All four argument references are freed together once the call has returned or
				// thrown.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
			}
		}

		/// <summary>
		/// Delegate cache for getIntegrationId, the one method here that returns a string.
		/// </summary>
		static Delegate cb_getIntegrationId_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetIntegrationId_Ljava_lang_String_Handler ()
		{
			if (cb_getIntegrationId_Ljava_lang_String_ == null)
				cb_getIntegrationId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetIntegrationId_Ljava_lang_String_);
			return cb_getIntegrationId_Ljava_lang_String_;
		}

		/// <summary>
		/// Because the managed result is a string, it goes back to Java through NewString instead
		/// of ToLocalJniHandle; Java receives that new local reference.
		/// </summary>
		static IntPtr n_GetIntegrationId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationApi> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = Android.Runtime.JNIEnv.GetString (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string __ret = __this.GetIntegrationId (p0);
			return JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature "(Ljava/lang/String;)Ljava/lang/String;": one String in, one String out.
		/// </summary>
		[global::Android.Runtime.Register ("getIntegrationId", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetIntegrationId_Ljava_lang_String_Handler")]
		public virtual unsafe string GetIntegrationId (string p0)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getIntegrationId.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				// GetString with TransferLocalRef copies the returned Java string into a managed
				// string and releases that local reference.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for getlegacyAuth; the lowercase "legacy" in the Java name is kept in
		/// every key and handler name here, and they must match exactly to bind.
		/// </summary>
		static Delegate cb_getlegacyAuth_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetGetlegacyAuth_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getlegacyAuth_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getlegacyAuth_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetlegacyAuth_Ljava_lang_String_Ljava_lang_String_);
			return cb_getlegacyAuth_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for getlegacyAuth: two strings read without ownership, and the
		/// LegacyAuthResultType result returned as a local reference.
		/// </summary>
		static IntPtr n_GetlegacyAuth_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationApi> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = Android.Runtime.JNIEnv.GetString (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p1 = Android.Runtime.JNIEnv.GetString (native_p1, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Garnorex.Auth.LegacyAuthResultType __ret = __this.GetlegacyAuth (p0, p1);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature: two Strings in, a LegacyAuthResultType object out.
		/// </summary>
		[global::Android.Runtime.Register ("getlegacyAuth", "(Ljava/lang/String;Ljava/lang/String;)Lcom/garnorex/auth/LegacyAuthResultType;", "GetGetlegacyAuth_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Garnorex.Auth.LegacyAuthResultType GetlegacyAuth (string p0, string p1)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				// Two slots, both string references, in p0 then p1 order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getlegacyAuth.(Ljava/lang/String;Ljava/lang/String;)Lcom/garnorex/auth/LegacyAuthResultType;", this, __args);
				// The wrapper takes over the returned local reference and yields the managed
				// LegacyAuthResultType.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for registrationPrepareMail, whose five arguments are all strings.
		/// </summary>
		static Delegate cb_registrationPrepareMail_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetRegistrationPrepareMail_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_registrationPrepareMail_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_registrationPrepareMail_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLL_L) n_RegistrationPrepareMail_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_registrationPrepareMail_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Copies five Java strings into managed ones, none of whose references it takes over, and
		/// passes them in order to RegistrationPrepareMail.
		/// </summary>
		static IntPtr n_RegistrationPrepareMail_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationApi> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = Android.Runtime.JNIEnv.GetString (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p1 = Android.Runtime.JNIEnv.GetString (native_p1, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p2 = Android.Runtime.JNIEnv.GetString (native_p2, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p3 = Android.Runtime.JNIEnv.GetString (native_p3, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p4 = Android.Runtime.JNIEnv.GetString (native_p4, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Garnorex.Auth.RegisterResultType __ret = __this.RegistrationPrepareMail (p0, p1, p2, p3, p4);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature: five Strings in, a RegisterResultType out.
		/// </summary>
		[global::Android.Runtime.Register ("registrationPrepareMail", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/garnorex/auth/RegisterResultType;", "GetRegistrationPrepareMail_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Garnorex.Auth.RegisterResultType RegistrationPrepareMail (string p0, string p1, string p2, string p3, string p4)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			IntPtr native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
			IntPtr native_p4 = global::Android.Runtime.JNIEnv.NewString (p4);
			try {
				// Five slots, all string references; slot n holds native_pn.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (native_p4);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("registrationPrepareMail.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/garnorex/auth/RegisterResultType;", this, __args);
				// The returned reference is taken over and released once the RegisterResultType
				// wrapper is obtained.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees each of the five argument references, whether the call returned or threw.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p4);
			}
		}

		/// <summary>
		/// Delegate cache for requestMailAccountRevise, which has the most arguments here: seven
		/// strings.
		/// </summary>
		static Delegate cb_requestMailAccountRevise_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetRequestMailAccountRevise_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_requestMailAccountRevise_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_requestMailAccountRevise_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLLLLL_L) n_RequestMailAccountRevise_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_requestMailAccountRevise_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry taking seven string references; each is copied without taking
		/// ownership before the managed method runs.
		/// </summary>
		static IntPtr n_RequestMailAccountRevise_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3, IntPtr native_p4, IntPtr native_p5, IntPtr native_p6)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationApi> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = Android.Runtime.JNIEnv.GetString (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p1 = Android.Runtime.JNIEnv.GetString (native_p1, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p2 = Android.Runtime.JNIEnv.GetString (native_p2, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p3 = Android.Runtime.JNIEnv.GetString (native_p3, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p4 = Android.Runtime.JNIEnv.GetString (native_p4, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p5 = Android.Runtime.JNIEnv.GetString (native_p5, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p6 = Android.Runtime.JNIEnv.GetString (native_p6, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Garnorex.Auth.MailAccountReviseResultType __ret = __this.RequestMailAccountRevise (p0, p1, p2, p3, p4, p5, p6);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature: seven Strings in, a MailAccountReviseResultType out.
		/// </summary>
		[global::Android.Runtime.Register ("requestMailAccountRevise", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/garnorex/auth/MailAccountReviseResultType;", "GetRequestMailAccountRevise_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Garnorex.Auth.MailAccountReviseResultType RequestMailAccountRevise (string p0, string p1, string p2, string p3, string p4, string p5, string p6)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			IntPtr native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
			IntPtr native_p4 = global::Android.Runtime.JNIEnv.NewString (p4);
			IntPtr native_p5 = global::Android.Runtime.JNIEnv.NewString (p5);
			IntPtr native_p6 = global::Android.Runtime.JNIEnv.NewString (p6);
			try {
				// Seven slots, all string references, slot n holding native_pn; the count must
				// stay seven to match the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (native_p4);
				__args [5] = new JniArgumentValue (native_p5);
				__args [6] = new JniArgumentValue (native_p6);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("requestMailAccountRevise.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/garnorex/auth/MailAccountReviseResultType;", this, __args);
				// Takes over the returned local reference and yields the managed
				// MailAccountReviseResultType.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Each of the seven argument references is released in finally, so none remains if
				// the Java method throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p4);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p5);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p6);
			}
		}

		/// <summary>
		/// Delegate cache for requestPasswordReset, filled on first use.
		/// </summary>
		static Delegate cb_requestPasswordReset_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetRequestPasswordReset_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_requestPasswordReset_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_requestPasswordReset_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_L) n_RequestPasswordReset_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_requestPasswordReset_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed entry for requestPasswordReset: three strings copied without ownership,
		/// result returned as a local reference.
		/// </summary>
		static IntPtr n_RequestPasswordReset_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationApi> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = Android.Runtime.JNIEnv.GetString (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p1 = Android.Runtime.JNIEnv.GetString (native_p1, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p2 = Android.Runtime.JNIEnv.GetString (native_p2, Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Garnorex.Auth.PasswordResetResultType __ret = __this.RequestPasswordReset (p0, p1, p2);
			return JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature: three Strings in, a PasswordResetResultType out.
		/// </summary>
		[global::Android.Runtime.Register ("requestPasswordReset", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/garnorex/auth/PasswordResetResultType;", "GetRequestPasswordReset_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Garnorex.Auth.PasswordResetResultType RequestPasswordReset (string p0, string p1, string p2)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			try {
				// Three slots, all string references, in p0, p1, p2 order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("requestPasswordReset.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Lcom/garnorex/auth/PasswordResetResultType;", this, __args);
				// The returned reference is taken over and released after the
				// PasswordResetResultType wrapper is obtained.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.PasswordResetResultType> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// The three argument references are freed after the call, whether it returned or
				// threw.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
			}
		}

		/// <summary>
		/// The single peer-members table for this type, bound to its Java class name and to
		/// IntegrationApi; every constructor, property and method here reaches Java through it, and
		/// it caches each method lookup under its "name.signature" key so the lookup happens once.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/garnorex/auth/IntegrationApi", typeof (IntegrationApi));
	}
}
