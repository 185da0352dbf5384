/*
 * Wraps a Java account-data object so .NET code can read and write its eight String fields, query
 * its identifier, token and flag getters, and call its login, logout and parameter-setting
 * methods. Field properties go straight to Java instance fields through _members on every access
 * and keep no managed copy. Each virtual member works in two directions. A managed call invokes
 * the Java method virtually, while a cached delegate returned by a Get...Handler method lets Java
 * call back into a managed override. String arguments become JNI local references that are deleted
 * once the call returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth {

	/// <summary>
	///  
	///                  会員データ　クラス<br>
	///                 会員データを保持するクラス<br>
	/// </summary>
	[global::Android.Runtime.Register ("com/garnorex/auth/GarnorexAccountData", DoNotGenerateAcw=true)]
	public class GarnorexAccountData : global::Java.Lang.Object {

		/// <summary>
		/// These seven string constants are copied into callers at compile time. Nothing in this
		/// class reads or compares them.
		/// </summary>
		[Register ("AUTHSTATE_ACOUNT")]
		public const string AuthstateAcount = "GarnorexAccount";
		[Register ("AUTHSTATE_MOBILE")]
		public const string AuthstateMobile = "Mobile";
		[Register ("AUTHSTATE_NONE")]
		public const string AuthstateNone = "None";
		[Register ("INTEGRATIONPLATFORM_ANDROID")]
		public const string IntegrationplatformAndroid = "android";
		[Register ("INTEGRATIONPLATFORM_IOS")]
		public const string IntegrationplatformIos = "ios";
		[Register ("INTEGRATIONPLATFORM_MASTER")]
		public const string IntegrationplatformMaster = "master";
		[Register ("INTEGRATIONPLATFORM_NONE")]
		public const string IntegrationplatformNone = "none";

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/field[@name='authPlatform']"
		[Register ("authPlatform")]
		public string AuthPlatform {
			get {
				// The Java field is read anew on each call. TransferLocalRef lets GetString
				// release the local reference after copying the characters, so repeated reads do
				// not fill the JNI local reference table.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("authPlatform.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// NewString makes a Java copy of the text, reached through a local reference. Once
				// SetValue stores it, the Java field holds its own reference, so deleting the
				// local one in finally only frees the JNI slot. The finally runs even when
				// SetValue throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("authPlatform.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/field[@name='authState']"
		[Register ("authState")]
		public string AuthState {
			get {
				// This uses the same read pattern as AuthPlatform. The text after the dot is the
				// JNI type signature, and both the name and the signature must match the Java
				// field or the lookup fails.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("authState.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("authState.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/field[@name='facebookAccesstoken']"
		[Register ("facebookAccesstoken")]
		public string FacebookAccesstoken {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("facebookAccesstoken.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("facebookAccesstoken.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/field[@name='facebookAppId']"
		[Register ("facebookAppId")]
		public string FacebookAppId {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("facebookAppId.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("facebookAppId.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/field[@name='masterId']"
		[Register ("masterId")]
		public string MasterId {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("masterId.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("masterId.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/field[@name='masterToken']"
		[Register ("masterToken")]
		public string MasterToken {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("masterToken.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("masterToken.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/field[@name='mobileGarnorexId']"
		[Register ("mobileGarnorexId")]
		public string MobileGarnorexId {
			get {
				// The same getter and setter shape repeats for each field property; only the field
				// name inside the key string changes.
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("mobileGarnorexId.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("mobileGarnorexId.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/field[@name='mobileGarnorexToken']"
		[Register ("mobileGarnorexToken")]
		public string MobileGarnorexToken {
			get {
				return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("mobileGarnorexToken.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue ("mobileGarnorexToken.Ljava/lang/String;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Returns the JNI class handle from _members. It is internal, so only this assembly can
		/// use the raw class reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning _members makes the base type resolve field and method lookups against this
			// Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, this reports the Java class handle and the managed type
			// this binding represents.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists. The
		/// transfer value tells the base whether this wrapper takes ownership of the passed
		/// reference.
		/// </summary>
		protected GarnorexAccountData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/constructor[@name='GarnorexAccountData' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe GarnorexAccountData () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java object is bound, so allocating another is
			// skipped.
			if (Handle != IntPtr.Zero)
				return;

			JniObjectReference o;
					// Passing GetType() rather than typeof(GarnorexAccountData) gives a managed
					// subclass an instance of its own Java peer class instead of the base class.
					o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
							// TransferLocalRef hands the local reference from StartCreateInstance
							// to the wrapper, which keeps its own reference and releases the local
							// one.
							SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor. It comes after SetHandle because it targets
			// this, which must already have a handle.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Holds the delegate that lets Java reach a managed override of GarnorexId. It starts null
		/// and is built on the first request.
		/// </summary>
		static global::System.Delegate cb_getGarnorexId;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on GarnorexId names this method, so the runtime calls it by that
		/// name when binding the Java method to managed code. CreateDelegate wraps n_GetGarnorexId
		/// so that a managed exception is passed to Java instead of escaping across the native
		/// boundary.
		/// </summary>
		static global::System.Delegate GetGetGarnorexIdHandler ()
		{
			if (cb_getGarnorexId == null)
				cb_getGarnorexId = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetGarnorexId));
			return cb_getGarnorexId;
		}

		static IntPtr n_GetGarnorexId (IntPtr jnienv, IntPtr native__this)
		{
			// Runs when Java calls getGarnorexId on an object whose managed type overrides
			// GarnorexId. The receiver is DoNotTransfer because the caller's JNI frame owns it. The
			// new string's local reference is returned to Java, which releases it with that frame.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<GarnorexAccountData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GarnorexId);
		}
#pragma warning restore 0169

		/// <summary>
		/// The property is virtual so a subclass can override it; Java callers then also reach that
		/// override through n_GetGarnorexId.
		/// </summary>
		public virtual unsafe string GarnorexId {
			// Metadata.xml XPath method reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/method[@name='getGarnorexId' and count(parameter)=0 and descendant::return-type[@type='java.lang.String']]"
			[Register ("getGarnorexId", "()Ljava/lang/String;", "GetGetGarnorexIdHandler")]
			get {
				// InvokeVirtualObjectMethod dispatches through Java, so an overriding Java
				// implementation runs if the object has one. GetString frees the returned local
				// reference after conversion.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getGarnorexId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This caches the getGarnorexToken callback delegate in the same way as cb_getGarnorexId.
		/// </summary>
		static global::System.Delegate cb_getGarnorexToken;
#pragma warning disable 0169
		static global::System.Delegate GetGetGarnorexTokenHandler ()
		{
			if (cb_getGarnorexToken == null)
				cb_getGarnorexToken = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetGarnorexToken));
			return cb_getGarnorexToken;
		}

		static IntPtr n_GetGarnorexToken (IntPtr jnienv, IntPtr native__this)
		{
			// GetObject finds the managed wrapper bound to the Java receiver, so the virtual
			// GarnorexToken, or a subclass override of it, supplies the value.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<GarnorexAccountData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).GarnorexToken);
		}
#pragma warning restore 0169

		public virtual unsafe string GarnorexToken {
			// Metadata.xml XPath method reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/method[@name='getGarnorexToken' and count(parameter)=0 and descendant::return-type[@type='java.lang.String']]"
			[Register ("getGarnorexToken", "()Ljava/lang/String;", "GetGetGarnorexTokenHandler")]
			get {
				// Same virtual Java dispatch and local-reference release as GarnorexId, for
				// getGarnorexToken.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getGarnorexToken.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static global::System.Delegate cb_isErrorGarnorexId;
#pragma warning disable 0169
		static global::System.Delegate GetIsErrorGarnorexIdHandler ()
		{
			if (cb_isErrorGarnorexId == null)
				cb_isErrorGarnorexId = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsErrorGarnorexId));
			return cb_isErrorGarnorexId;
		}

		static bool n_IsErrorGarnorexId (IntPtr jnienv, IntPtr native__this)
		{
			// A boolean result crosses JNI as a plain value, so unlike the String getters no
			// reference is created or freed.
			return global::Java.Lang.Object.GetObject<GarnorexAccountData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsErrorGarnorexId;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsErrorGarnorexId {
			// Metadata.xml XPath method reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/method[@name='isErrorGarnorexId' and count(parameter)=0 and descendant::return-type[@type='boolean']]"
			[Register ("isErrorGarnorexId", "()Z", "GetIsErrorGarnorexIdHandler")]
			get {
				// Java's boolean is returned as is, with no reference to release.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isErrorGarnorexId.()Z", this, null);
			}
		}

		static global::System.Delegate cb_isUseGetLegacyAuth;
#pragma warning disable 0169
		static global::System.Delegate GetIsUseGetLegacyAuthHandler ()
		{
			if (cb_isUseGetLegacyAuth == null)
				cb_isUseGetLegacyAuth = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsUseGetLegacyAuth));
			return cb_isUseGetLegacyAuth;
		}

		static bool n_IsUseGetLegacyAuth (IntPtr jnienv, IntPtr native__this)
		{
			// Resolves the managed peer and reads its virtual property, so an override answers the
			// Java caller.
			return global::Java.Lang.Object.GetObject<GarnorexAccountData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsUseGetLegacyAuth;
		}
#pragma warning restore 0169

		public virtual unsafe bool IsUseGetLegacyAuth {
			// Metadata.xml XPath method reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/method[@name='isUseGetLegacyAuth' and count(parameter)=0 and descendant::return-type[@type='boolean']]"
			[Register ("isUseGetLegacyAuth", "()Z", "GetIsUseGetLegacyAuthHandler")]
			get {
				// Same dispatch as IsErrorGarnorexId, for isUseGetLegacyAuth.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isUseGetLegacyAuth.()Z", this, null);
			}
		}

		/// <summary>
		/// Callback cache for loginWithEvrivanAccount, filled on the first request like the getter
		/// caches above.
		/// </summary>
		static global::System.Delegate cb_loginWithEvrivanAccount_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetLoginWithEvrivanAccount_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_loginWithEvrivanAccount_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_loginWithEvrivanAccount_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLLLL_V (n_LoginWithEvrivanAccount_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_));
			return cb_loginWithEvrivanAccount_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_LoginWithEvrivanAccount_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			// The Java caller's frame owns all five incoming references, so every conversion here
			// uses DoNotTransfer and deletes nothing.
			global::Com.Garnorex.Auth.GarnorexAccountData __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.GarnorexAccountData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
			string p3 = JNIEnv.GetString (native_p3, JniHandleOwnership.DoNotTransfer);
			// Calling the virtual method lets a managed override handle a login started from Java.
			__this.LoginWithEvrivanAccount (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/method[@name='loginWithEvrivanAccount' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("loginWithEvrivanAccount", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetLoginWithEvrivanAccount_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void LoginWithEvrivanAccount (string p0, string p1, string p2, string p3)
		{
			// All four Java strings are created before the call and stay alive until it returns,
			// because the argument array holds only their raw handles.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			try {
				// stackalloc puts the argument array on the stack, so it needs no freeing. Its
				// slots must follow the Java parameter order, p0 to p3.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (native_p3);
				// The key string joins the method name and its JNI signature, and it must match
				// the Java method exactly for the lookup to succeed.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("loginWithEvrivanAccount.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				// Runs even if the Java call throws, so none of the four local references stays
				// behind in the current JNI frame.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
			}
		}

		static global::System.Delegate cb_loginWithMobile_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetLoginWithMobile_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_loginWithMobile_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_loginWithMobile_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_LoginWithMobile_Ljava_lang_String_Ljava_lang_String_));
			// Returns the cached delegate, creating it on first request for the two-String
			// loginWithMobile callback.
			return cb_loginWithMobile_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_LoginWithMobile_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Garnorex.Auth.GarnorexAccountData __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.GarnorexAccountData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the two Java arguments the same way as the four-argument callback, without
			// deleting the caller's references.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.LoginWithMobile (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/method[@name='loginWithMobile' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("loginWithMobile", "(Ljava/lang/String;Ljava/lang/String;)V", "GetLoginWithMobile_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void LoginWithMobile (string p0, string p1)
		{
			// This follows the same ownership pattern as LoginWithEvrivanAccount with two String
			// arguments. The references created here are deleted in finally after the call.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				// Two slots, filled in the order of the Java signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("loginWithMobile.(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Callback cache for logout, filled the same way as the others.
		/// </summary>
		static global::System.Delegate cb_logout;
#pragma warning disable 0169
		static global::System.Delegate GetLogoutHandler ()
		{
			if (cb_logout == null)
				cb_logout = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_Logout));
			return cb_logout;
		}

		static void n_Logout (IntPtr jnienv, IntPtr native__this)
		{
			// With no arguments, only the receiver has to be resolved before the virtual dispatch.
			global::Com.Garnorex.Auth.GarnorexAccountData __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.GarnorexAccountData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Logout ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/method[@name='logout' and count(parameter)=0]"
		[Register ("logout", "()V", "GetLogoutHandler")]
		public virtual unsafe void Logout ()
		{
			// The argument pointer is null because the Java method takes no parameters.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("logout.()V", this, null);
		}

		/// <summary>
		/// Callback cache for setFacebookLoginParam, built on first request.
		/// </summary>
		static global::System.Delegate cb_setFacebookLoginParam_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetFacebookLoginParam_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setFacebookLoginParam_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setFacebookLoginParam_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPLL_V (n_SetFacebookLoginParam_Ljava_lang_String_Ljava_lang_String_));
			return cb_setFacebookLoginParam_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_SetFacebookLoginParam_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Garnorex.Auth.GarnorexAccountData __this = global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.GarnorexAccountData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both Strings are copied out of references owned by the calling Java frame, which
			// releases them itself.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.SetFacebookLoginParam (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/package[@name='com.garnorex.auth']/class[@name='GarnorexAccountData']/method[@name='setFacebookLoginParam' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("setFacebookLoginParam", "(Ljava/lang/String;Ljava/lang/String;)V", "GetSetFacebookLoginParam_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void SetFacebookLoginParam (string p0, string p1)
		{
			// Uses the same create, call and delete ownership as LoginWithMobile.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				// The arguments are passed in signature order, p0 first.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFacebookLoginParam.(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Built during type initialization, before any member here can run. Every field and method
		/// lookup in this class uses the JNI class name given here, so it must match the Java
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/garnorex/auth/GarnorexAccountData", typeof (GarnorexAccountData));
	}
}
