/*
 * Bridges a Java listener interface with six callbacks to .NET in both directions. The invoker
 * wraps an existing Java object that implements the interface. Each of its managed methods looks
 * up a JNI method ID once and then calls into Java, while its static n_ methods turn a native call
 * back into a call on the managed object. The implementor is a Java-backed object whose callbacks
 * raise .NET EventHandler fields with a stored sender, using the EventArgs classes here to carry
 * each single argument. __IsEmpty reports whether any handler is still attached.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth
{
	[global::Android.Runtime.Register ("com/garnorex/auth/GarnorexAuthListener", DoNotGenerateAcw=true)]
	internal class IGarnorexAuthListenerInvoker : global::Java.Lang.Object, IGarnorexAuthListener {

		/// <summary>
		/// Class reference taken from the shared peer members and used only by Validate; instance
		/// calls go through class_ref instead.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the runtime class of the wrapped object, taken in the constructor
		/// and released in Dispose; every method ID below is resolved against it.
		/// </summary>
		IntPtr class_ref;

		public static IGarnorexAuthListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IGarnorexAuthListener> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle whose object doesn't implement the Java
		/// interface throws InvalidCastException instead of producing a wrapper.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.garnorex.auth.GarnorexAuthListener"));
			return handle;
		}

		/// <summary>
		/// The global class reference is deleted at most once: zeroing it afterwards makes a
		/// repeated Dispose skip the delete.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference, so it is promoted to a global one that
		/// outlives the current JNI frame, and the local one is deleted at once so it doesn't sit
		/// in the local-reference table.
		/// </summary>
		public IGarnorexAuthListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Each callback pairs a static delegate, built on first request and reused by all
		/// invokers, with a method ID cached per invoker; the same pattern repeats for all six
		/// callbacks.
		/// </summary>
		static Delegate cb_onAuthFinish_Lcom_garnorex_auth_ResultCode_;
		IntPtr id_onAuthFinish_Lcom_garnorex_auth_ResultCode_;
		/// <summary>
		/// Returns the delegate the runtime binds as the native implementation of onAuthFinish;
		/// after the first call the cached one is returned.
		/// </summary>
		static Delegate GetOnAuthFinish_Lcom_garnorex_auth_ResultCode_Handler ()
		{
			if (cb_onAuthFinish_Lcom_garnorex_auth_ResultCode_ == null)
				cb_onAuthFinish_Lcom_garnorex_auth_ResultCode_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnAuthFinish_Lcom_garnorex_auth_ResultCode_);
			return cb_onAuthFinish_Lcom_garnorex_auth_ResultCode_;
		}

		/// <summary>
		/// Entry point from Java: finds the managed object for the Java this without taking
		/// ownership of either handle, converts the argument, and forwards to the managed
		/// OnAuthFinish.
		/// </summary>
		static void n_OnAuthFinish_Lcom_garnorex_auth_ResultCode_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IGarnorexAuthListener __this = global::Java.Lang.Object.GetObject<IGarnorexAuthListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Garnorex.Auth.ResultCode? p0 = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAuthFinish (p0);
		}

		public unsafe void OnAuthFinish (global::Com.Garnorex.Auth.ResultCode? p0)
		{
			// The method ID is looked up only while the cached value is still zero, so later calls
			// skip the JNI lookup.
			if (id_onAuthFinish_Lcom_garnorex_auth_ResultCode_ == IntPtr.Zero)
				id_onAuthFinish_Lcom_garnorex_auth_ResultCode_ = JNIEnv.GetMethodID (class_ref, "onAuthFinish", "(Lcom/garnorex/auth/ResultCode;)V");
			// stackalloc keeps the single JNI argument on the stack, so nothing has to be freed
			// after the call.
			JValue* __args = stackalloc JValue [1];
			// A null ResultCode is passed to Java as a null reference, IntPtr.Zero.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAuthFinish_Lcom_garnorex_auth_ResultCode_, __args);
		}

		static Delegate cb_onCheckToken_Z;
		IntPtr id_onCheckToken_Z;
		static Delegate GetOnCheckToken_ZHandler ()
		{
			if (cb_onCheckToken_Z == null)
				cb_onCheckToken_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnCheckToken_Z);
			return cb_onCheckToken_Z;
		}

		static void n_OnCheckToken_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			// A Java boolean arrives already marshalled to bool, so it is forwarded without any
			// conversion.
			global::Java.Lang.Object.GetObject<IGarnorexAuthListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.OnCheckToken (p0);
		}

		public unsafe void OnCheckToken (bool p0)
		{
			if (id_onCheckToken_Z == IntPtr.Zero)
				id_onCheckToken_Z = JNIEnv.GetMethodID (class_ref, "onCheckToken", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCheckToken_Z, __args);
		}

		static Delegate cb_onCloseMenu;
		IntPtr id_onCloseMenu;
		static Delegate GetOnCloseMenuHandler ()
		{
			if (cb_onCloseMenu == null)
				cb_onCloseMenu = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnCloseMenu);
			return cb_onCloseMenu;
		}

		static void n_OnCloseMenu (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<IGarnorexAuthListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.OnCloseMenu ();
		}

		public void OnCloseMenu ()
		{
			if (id_onCloseMenu == IntPtr.Zero)
				id_onCloseMenu = JNIEnv.GetMethodID (class_ref, "onCloseMenu", "()V");
			// With no arguments the call uses the overload that takes no argument array.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCloseMenu);
		}

		static Delegate cb_onLoginFinish;
		IntPtr id_onLoginFinish;
		static Delegate GetOnLoginFinishHandler ()
		{
			if (cb_onLoginFinish == null)
				cb_onLoginFinish = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnLoginFinish);
			return cb_onLoginFinish;
		}

		static void n_OnLoginFinish (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<IGarnorexAuthListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.OnLoginFinish ();
		}

		public void OnLoginFinish ()
		{
			if (id_onLoginFinish == IntPtr.Zero)
				id_onLoginFinish = JNIEnv.GetMethodID (class_ref, "onLoginFinish", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onLoginFinish);
		}

		static Delegate cb_onOtherEvent_Ljava_lang_String_;
		IntPtr id_onOtherEvent_Ljava_lang_String_;
		static Delegate GetOnOtherEvent_Ljava_lang_String_Handler ()
		{
			if (cb_onOtherEvent_Ljava_lang_String_ == null)
				cb_onOtherEvent_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnOtherEvent_Ljava_lang_String_);
			return cb_onOtherEvent_Ljava_lang_String_;
		}

		static void n_OnOtherEvent_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			IGarnorexAuthListener __this = global::Java.Lang.Object.GetObject<IGarnorexAuthListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string into a managed string; the handle stays owned by the caller,
			// so it is not deleted here.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnOtherEvent (p0);
		}

		public unsafe void OnOtherEvent (string? p0)
		{
			if (id_onOtherEvent_Ljava_lang_String_ == IntPtr.Zero)
				id_onOtherEvent_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onOtherEvent", "(Ljava/lang/String;)V");
			// NewString creates a local reference that has to be released once the call returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onOtherEvent_Ljava_lang_String_, __args);
			// Without this delete each call would hold a local reference until control returns to
			// Java.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_onRefreshToken_Z;
		IntPtr id_onRefreshToken_Z;
		static Delegate GetOnRefreshToken_ZHandler ()
		{
			if (cb_onRefreshToken_Z == null)
				cb_onRefreshToken_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_OnRefreshToken_Z);
			return cb_onRefreshToken_Z;
		}

		static void n_OnRefreshToken_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Java.Lang.Object.GetObject<IGarnorexAuthListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.OnRefreshToken (p0);
		}

		public unsafe void OnRefreshToken (bool p0)
		{
			if (id_onRefreshToken_Z == IntPtr.Zero)
				id_onRefreshToken_Z = JNIEnv.GetMethodID (class_ref, "onRefreshToken", "(Z)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onRefreshToken_Z, __args);
		}

		/// <summary>
		/// Peer metadata for the Java interface name, shared by all instances; JniPeerMembers,
		/// ThresholdType and java_class_ref all read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/garnorex/auth/GarnorexAuthListener", typeof (IGarnorexAuthListenerInvoker));

	}

	/// <summary>
	/// Carries the single ResultCode argument of OnAuthFinish to handlers; P0 may be null.
	/// </summary>
	public class AuthFinishEventArgs : global::System.EventArgs {

		global::Com.Garnorex.Auth.ResultCode? p0;

		public AuthFinishEventArgs (global::Com.Garnorex.Auth.ResultCode? p0)
		{
			this.p0 = p0;
		}

		public global::Com.Garnorex.Auth.ResultCode? P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Carries the bool passed to OnCheckToken to handlers.
	/// </summary>
	public class CheckTokenEventArgs : global::System.EventArgs {

		bool p0;

		public CheckTokenEventArgs (bool p0)
		{
			this.p0 = p0;
		}

		public bool P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Carries the string passed to OnOtherEvent to handlers; P0 may be null.
	/// </summary>
	public class OtherEventEventArgs : global::System.EventArgs {

		string? p0;

		public OtherEventEventArgs (string? p0)
		{
			this.p0 = p0;
		}

		public string? P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Carries the bool passed to OnRefreshToken to handlers.
	/// </summary>
	public class RefreshTokenEventArgs : global::System.EventArgs {

		bool p0;

		public RefreshTokenEventArgs (bool p0)
		{
			this.p0 = p0;
		}

		public bool P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// StartCreateInstance allocates the Java instance and hands its local reference to this peer,
	/// and only then does FinishCreateInstance run the Java no-argument constructor on that handle,
	/// so the two calls must stay in this order.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/garnorex/auth/GarnorexAuthListenerImplementor")]
	internal sealed class IGarnorexAuthListenerImplementor : global::Java.Lang.Object, IGarnorexAuthListener {
		/// <summary>
		/// Passed unchanged as the sender argument to every handler this object raises.
		/// </summary>
		object sender;

		public IGarnorexAuthListenerImplementor (object sender) : base (
			global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/garnorex/auth/GarnorexAuthListenerImplementor", "()V"),
			JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public EventHandler<global::Com.Garnorex.Auth.AuthFinishEventArgs>? OnAuthFinishHandler;
		public void OnAuthFinish (global::Com.Garnorex.Auth.ResultCode? p0)
		{
			// Copying the field first means a handler removed between the null check and the call
			// can't cause a NullReferenceException; with no handler attached the callback does
			// nothing.
			var __h = OnAuthFinishHandler;
			if (__h != null)
				__h (sender, new global::Com.Garnorex.Auth.AuthFinishEventArgs (p0));
		}

		public EventHandler<global::Com.Garnorex.Auth.CheckTokenEventArgs>? OnCheckTokenHandler;
		public void OnCheckToken (bool p0)
		{
			var __h = OnCheckTokenHandler;
			if (__h != null)
				__h (sender, new global::Com.Garnorex.Auth.CheckTokenEventArgs (p0));
		}

		public EventHandler? OnCloseMenuHandler;
		public void OnCloseMenu ()
		{
			var __h = OnCloseMenuHandler;
			// Close and login callbacks carry no data, so handlers get a new plain EventArgs each
			// time.
			if (__h != null)
				__h (sender, new global::System.EventArgs ());
		}

		public EventHandler? OnLoginFinishHandler;
		public void OnLoginFinish ()
		{
			var __h = OnLoginFinishHandler;
			if (__h != null)
				__h (sender, new global::System.EventArgs ());
		}

		public EventHandler<global::Com.Garnorex.Auth.OtherEventEventArgs>? OnOtherEventHandler;
		public void OnOtherEvent (string? p0)
		{
			var __h = OnOtherEventHandler;
			if (__h != null)
				__h (sender, new global::Com.Garnorex.Auth.OtherEventEventArgs (p0));
		}

		public EventHandler<global::Com.Garnorex.Auth.RefreshTokenEventArgs>? OnRefreshTokenHandler;
		public void OnRefreshToken (bool p0)
		{
			var __h = OnRefreshTokenHandler;
			if (__h != null)
				__h (sender, new global::Com.Garnorex.Auth.RefreshTokenEventArgs (p0));
		}

		/// <summary>
		/// True only when all six handler fields are null; for example, a listener with just
		/// OnOtherEventHandler set returns false.
		/// </summary>
		internal static bool __IsEmpty (IGarnorexAuthListenerImplementor value)
		{
			return value.OnAuthFinishHandler == null && value.OnCheckTokenHandler == null && value.OnCloseMenuHandler == null && value.OnLoginFinishHandler == null && value.OnOtherEventHandler == null && value.OnRefreshTokenHandler == null;
		}
	}
}
