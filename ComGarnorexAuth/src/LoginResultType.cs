/*
 * Exposes the Java enum com/garnorex/auth/LoginResultType to managed code as a sealed class. Each
 * constant property reads its static Java field on every access, wraps the reference, and keeps no
 * managed copy of the value. ValueOf looks up a constant by its Java name and Values returns all
 * of them, both through the static Java enum methods. Every lookup goes through the single
 * _members table, keyed by the JNI class name.
 */
using System;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;


namespace Com.Garnorex.Auth {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']"
	[global::Android.Runtime.Register ("com/garnorex/auth/LoginResultType", DoNotGenerateAcw=true)]
	public sealed class LoginResultType : global::Java.Lang.Enum {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']/field[@name='ERROR_BAN']"
		[Register ("ERROR_BAN")]
		public static global::Com.Garnorex.Auth.LoginResultType ErrorBan {
			// Reads the ERROR_BAN static field by name and descriptor; the wrapper takes over the
			// returned local reference.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LoginResultType> (_members.StaticFields.GetObjectValue ("ERROR_BAN.Lcom/garnorex/auth/LoginResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']/field[@name='ERROR_CANNOT_OTHERLOGIN']"
		[Register ("ERROR_CANNOT_OTHERLOGIN")]
		public static global::Com.Garnorex.Auth.LoginResultType ErrorCannotOtherlogin {
			// The key uses the Java field name, so it must track any rename on the Java side.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LoginResultType> (_members.StaticFields.GetObjectValue ("ERROR_CANNOT_OTHERLOGIN.Lcom/garnorex/auth/LoginResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']/field[@name='ERROR_MAILADRESS']"
		[Register ("ERROR_MAILADRESS")]
		public static global::Com.Garnorex.Auth.LoginResultType ErrorMailadress {
			// The managed property keeps the Java field's spelling, and the lookup key must match
			// that spelling exactly.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LoginResultType> (_members.StaticFields.GetObjectValue ("ERROR_MAILADRESS.Lcom/garnorex/auth/LoginResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']/field[@name='ERROR_NETWORK']"
		[Register ("ERROR_NETWORK")]
		public static global::Com.Garnorex.Auth.LoginResultType ErrorNetwork {
			// Fetched again on every access, like the other constants of this enum.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LoginResultType> (_members.StaticFields.GetObjectValue ("ERROR_NETWORK.Lcom/garnorex/auth/LoginResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']/field[@name='ERROR_NOACCOUNT']"
		[Register ("ERROR_NOACCOUNT")]
		public static global::Com.Garnorex.Auth.LoginResultType ErrorNoaccount {
			// One JNI static field read per access, followed by a wrapper lookup.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LoginResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOACCOUNT.Lcom/garnorex/auth/LoginResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']/field[@name='ERROR_OTHER']"
		[Register ("ERROR_OTHER")]
		public static global::Com.Garnorex.Auth.LoginResultType ErrorOther {
			// The field key joins the field name and the enum's type descriptor with a dot.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LoginResultType> (_members.StaticFields.GetObjectValue ("ERROR_OTHER.Lcom/garnorex/auth/LoginResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']/field[@name='SUCCESS']"
		[Register ("SUCCESS")]
		public static global::Com.Garnorex.Auth.LoginResultType Success {
			// Reads the SUCCESS constant the same way as the error constants.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LoginResultType> (_members.StaticFields.GetObjectValue ("SUCCESS.Lcom/garnorex/auth/LoginResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// JNI handle of this enum class, taken from _members.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the Java.Lang.Enum base this enum's member table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Same handle as class_ref, reported to the base as the bound Java class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Always LoginResultType, because the class is sealed.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so only the binding runtime wraps existing Java constants.
		/// </summary>
		internal LoginResultType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Member table shared by the field reads, ValueOf and Values.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/garnorex/auth/LoginResultType", typeof (LoginResultType));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/garnorex/auth/LoginResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.LoginResultType ValueOf (string p0)
		{
			// The name becomes a Java string local reference, which the finally block deletes even
			// if the call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Java's valueOf throws for a name that matches none of the constants, and the
				// error surfaces from this call.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garnorex/auth/LoginResultType;", __args);
				// Wraps the matching constant, taking over the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LoginResultType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LoginResultType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/garnorex/auth/LoginResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.LoginResultType[] Values ()
		{
			const string __id = "values.()[Lcom/garnorex/auth/LoginResultType;";
			try {
				// Java's values() returns a new array of the constants in declaration order.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Converts the Java array into a managed array of wrappers and takes over the
				// array reference.
				return (global::Com.Garnorex.Auth.LoginResultType[])JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garnorex.Auth.LoginResultType));
			} finally {
			}
		}

	}
}
