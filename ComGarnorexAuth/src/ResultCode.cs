/*
 * Surfaces the Java enum com.garnorex.auth.ResultCode in C# as a sealed Java.Lang.Enum subclass
 * whose values come from the Java runtime. Every static property reads the matching Java static
 * field through one shared JniPeerMembers instance and wraps the returned reference. ValueOf and
 * Values call the enum's static valueOf and values methods through that same instance. The
 * overrides report this class and its members to the binding base type, and the internal handle
 * constructor is the only way an instance is formed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']"
	[global::Android.Runtime.Register ("com/garnorex/auth/ResultCode", DoNotGenerateAcw=true)]
	public sealed class ResultCode : global::Java.Lang.Enum {


		    /// <summary>
		    /// Resolves com/garnorex/auth/ResultCode and serves every static field read and static
		    /// method call in the class. It is also the object returned by the JniPeerMembers
		    /// override, so static and instance paths share it.
		    /// </summary>
		    static readonly JniPeerMembers _members = new XAPeerMembers ("com/garnorex/auth/ResultCode", typeof (ResultCode));
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='ERROR_ACCOUNT_DELETED']"
		[Register ("ERROR_ACCOUNT_DELETED")]
		public static global::Com.Garnorex.Auth.ResultCode ErrorAccountDeleted {
			get {
				// The read returns a local reference whose ownership moves to GetObject through
				// TransferLocalRef. The field name and JNI descriptor in the string must both
				// match the Java declaration for the lookup to succeed.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("ERROR_ACCOUNT_DELETED.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='ERROR_GARNOREX_ID']"
		[Register ("ERROR_GARNOREX_ID")]
		public static global::Com.Garnorex.Auth.ResultCode ErrorGarnorexId {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("ERROR_GARNOREX_ID.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='ERROR_GARNOREX_TOKEN']"
		[Register ("ERROR_GARNOREX_TOKEN")]
		public static global::Com.Garnorex.Auth.ResultCode ErrorGarnorexToken {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("ERROR_GARNOREX_TOKEN.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='ERROR_AUTH_UNKNOWN']"
		[Register ("ERROR_AUTH_UNKNOWN")]
		public static global::Com.Garnorex.Auth.ResultCode ErrorAuthUnknown {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("ERROR_AUTH_UNKNOWN.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='ERROR_CANT_FIND_GOOGLE_ACCOUNT']"
		[Register ("ERROR_CANT_FIND_GOOGLE_ACCOUNT")]
		public static global::Com.Garnorex.Auth.ResultCode ErrorCantFindGoogleAccount {
			get {
				// The managed name is the Java name recased, so string lookups use the Java form:
				// ValueOf("ERROR_CANT_FIND_GOOGLE_ACCOUNT") resolves to the constant this property
				// reads, while ValueOf("ErrorCantFindGoogleAccount") matches nothing and throws on
				// the Java side.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("ERROR_CANT_FIND_GOOGLE_ACCOUNT.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='ERROR_NETWORK']"
		[Register ("ERROR_NETWORK")]
		public static global::Com.Garnorex.Auth.ResultCode ErrorNetwork {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("ERROR_NETWORK.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='ERROR_PERMISSION_CANCELLED']"
		[Register ("ERROR_PERMISSION_CANCELLED")]
		public static global::Com.Garnorex.Auth.ResultCode ErrorPermissionCancelled {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("ERROR_PERMISSION_CANCELLED.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='INTENT_ACCESS_PERMISSION']"
		[Register ("INTENT_ACCESS_PERMISSION")]
		public static global::Com.Garnorex.Auth.ResultCode IntentAccessPermission {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("INTENT_ACCESS_PERMISSION.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='MAINTENANCE']"
		[Register ("MAINTENANCE")]
		public static global::Com.Garnorex.Auth.ResultCode Maintenance {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("MAINTENANCE.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/field[@name='SUCCESS']"
		[Register ("SUCCESS")]
		public static global::Com.Garnorex.Auth.ResultCode Success {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (_members.StaticFields.GetObjectValue ("SUCCESS.Lcom/garnorex/auth/ResultCode;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the base class_ref and returns the ResultCode class handle held by the shared
		/// members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1822:MarkMembersAsStatic",
			Justification = "This is an instance property on Java object instances and can not be made static.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base type the shared static members, so instance-side lookups use
			// ResultCode's JNI class.
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1822:MarkMembersAsStatic",
			Justification = "This is an instance property on Java object instances and can not be made static.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass { get { return _members.JniPeerType.PeerReference.Handle; } }

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1822:MarkMembersAsStatic",
			Justification = "This is an instance property on Java object instances and can not be made static.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType { get { return _members.ManagedPeerType; } }

		/// <summary>
		/// Internal, with no other constructor shown, so instances come only from Java references
		/// wrapped together with an ownership mode.
		/// </summary>
		internal ResultCode (IntPtr javaReference, JniHandleOwnership transfer) 
				: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/garnorex/auth/ResultCode;", "")]
		public static unsafe global::Com.Garnorex.Auth.ResultCode ValueOf (string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// The single argument goes into a stack buffer sized for the one String parameter
				// of valueOf, and that buffer is freed when the method returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garnorex/auth/ResultCode;", __args);
				// The returned handle is a local reference passed on to GetObject. An exception
				// from valueOf skips this line, but the finally block still releases the name
				// string.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.ResultCode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='ResultCode']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/garnorex/auth/ResultCode;", "")]
		public static unsafe global::Com.Garnorex.Auth.ResultCode[] Values ()
		{
			// Each call runs values() on the Java side and copies the result into a new managed
			// ResultCode array in Java declaration order. Callers that need the list repeatedly
			// can keep one array instead of paying for the JNI round trip each time.
			return (global::Com.Garnorex.Auth.ResultCode[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/garnorex/auth/ResultCode;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garnorex.Auth.ResultCode));
		}

	}
}
