/*
 * Exposes the Java enum com/garnorex/auth/IntegrationAuthResultType to managed code as a sealed
 * class whose values are the Java constants. Each constant property reads its static Java field on
 * every access and wraps the returned reference, so nothing is cached on the managed side. ValueOf
 * and Values call Java's static enum methods through the same _members table.
 * IntegrationAuthResult takes a value of this type in its constructors and returns one from
 * ResultType.
 */
using System;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;


namespace Com.Garnorex.Auth {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']"
	[global::Android.Runtime.Register ("com/garnorex/auth/IntegrationAuthResultType", DoNotGenerateAcw=true)]
	public sealed class IntegrationAuthResultType : global::Java.Lang.Enum {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']/field[@name='ERROR_BAN']"
		[Register ("ERROR_BAN")]
		public static global::Com.Garnorex.Auth.IntegrationAuthResultType ErrorBan {
			// Reads the static field by name and type signature; the wrapper takes over the
			// returned local reference.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_BAN.Lcom/garnorex/auth/IntegrationAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']/field[@name='ERROR_CANNOT_OTHERLOGIN']"
		[Register ("ERROR_CANNOT_OTHERLOGIN")]
		public static global::Com.Garnorex.Auth.IntegrationAuthResultType ErrorCannotOtherlogin {
			// Same pattern as ErrorBan: the field is looked up again on each access rather than
			// stored.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_CANNOT_OTHERLOGIN.Lcom/garnorex/auth/IntegrationAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']/field[@name='ERROR_NETWORK']"
		[Register ("ERROR_NETWORK")]
		public static global::Com.Garnorex.Auth.IntegrationAuthResultType ErrorNetwork {
			// The field key joins the Java field name and its type descriptor with a dot.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_NETWORK.Lcom/garnorex/auth/IntegrationAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']/field[@name='ERROR_NOACCOUNT']"
		[Register ("ERROR_NOACCOUNT")]
		public static global::Com.Garnorex.Auth.IntegrationAuthResultType ErrorNoaccount {
			// Each access makes one JNI static field read and one wrapper lookup.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOACCOUNT.Lcom/garnorex/auth/IntegrationAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']/field[@name='ERROR_NOTOKEN_TIME']"
		[Register ("ERROR_NOTOKEN_TIME")]
		public static global::Com.Garnorex.Auth.IntegrationAuthResultType ErrorNotokenTime {
			// The wrapper takes over the field's local reference, so the caller has nothing to
			// release.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOTOKEN_TIME.Lcom/garnorex/auth/IntegrationAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']/field[@name='ERROR_OTHER']"
		[Register ("ERROR_OTHER")]
		public static global::Com.Garnorex.Auth.IntegrationAuthResultType ErrorOther {
			// Field names in the keys must match the Java enum exactly, or the lookup fails at run
			// time.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_OTHER.Lcom/garnorex/auth/IntegrationAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']/field[@name='SUCCESS']"
		[Register ("SUCCESS")]
		public static global::Com.Garnorex.Auth.IntegrationAuthResultType Success {
			// Reads the SUCCESS constant the same way as the error constants.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResultType> (_members.StaticFields.GetObjectValue ("SUCCESS.Lcom/garnorex/auth/IntegrationAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// JNI handle of the enum class, taken from the shared member table.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the Java.Lang.Enum base this enum's member table for inherited member lookups.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the bound Java class; it matches class_ref because both read the same peer
		/// reference.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type registered with _members, always IntegrationAuthResultType because the
		/// class is sealed.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so only the binding runtime wraps existing Java constants; managed code cannot
		/// create new values.
		/// </summary>
		internal IntegrationAuthResultType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Member table keyed by the JNI class name, shared by the field reads, ValueOf and Values.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/garnorex/auth/IntegrationAuthResultType", typeof (IntegrationAuthResultType));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/garnorex/auth/IntegrationAuthResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.IntegrationAuthResultType ValueOf (string p0)
		{
			// The name becomes a Java string local reference, which the finally block deletes.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Calls Java's static valueOf; a name that matches no constant makes Java throw,
				// and the error surfaces from this call.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garnorex/auth/IntegrationAuthResultType;", __args);
				// Wraps the matching constant and takes over the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.IntegrationAuthResultType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='IntegrationAuthResultType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/garnorex/auth/IntegrationAuthResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.IntegrationAuthResultType[] Values ()
		{
			const string __id = "values.()[Lcom/garnorex/auth/IntegrationAuthResultType;";
			try {
				// Calls Java's static values() with no arguments; Java returns a new array of the
				// constants in declaration order.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Converts the Java array into a managed array of wrappers and takes over the
				// array reference.
				return (global::Com.Garnorex.Auth.IntegrationAuthResultType[])JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garnorex.Auth.IntegrationAuthResultType));
			} finally {
			}
		}

	}
}
