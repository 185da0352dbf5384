/*
 * Makes the Java enum com.garnorex.auth.MailAccountReviseResultType usable from C# as a sealed
 * subclass of Java.Lang.Enum whose values live on the Java side, not in managed constants. One
 * static JniPeerMembers instance, keyed by the JNI class name, carries every operation. The static
 * properties read the enum's static fields, ValueOf and Values call its static valueOf and values
 * methods, and the overrides hand the same members and class handle to the base type. Nothing is
 * cached in managed code, so each property read or method call crosses JNI and wraps the returned
 * local reference in a managed peer. DoNotGenerateAcw marks the type as a binding to an existing
 * Java class, so no Java wrapper class is generated for it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']"
	[global::Android.Runtime.Register ("com/garnorex/auth/MailAccountReviseResultType", DoNotGenerateAcw=true)]
	public sealed class MailAccountReviseResultType : global::Java.Lang.Enum {


		    /// <summary>
		    /// Shared by every member below and by all instances: it resolves the Java class named
		    /// here and looks up static fields and static methods on it by name and JNI signature.
		    /// The typeof argument ties that Java class to this managed type, so wrappers created
		    /// for its references are of this class. Because it is static readonly, the class
		    /// lookup is tied to type initialization, and all later lookups go through the one
		    /// instance.
		    /// </summary>
		    static readonly JniPeerMembers _members = new XAPeerMembers ("com/garnorex/auth/MailAccountReviseResultType", typeof (MailAccountReviseResultType));
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_MAIL']"
		[Register ("ERROR_MAIL")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorMail {
			// Each constant getter follows the same pattern: it reads the static field by its Java
			// name plus JNI type descriptor, then wraps the handle. The descriptor after the dot
			// must match the field's declared Java type exactly, or the field lookup fails at run
			// time.
			get {
				// TransferLocalRef gives GetObject ownership of the local reference returned by
				// the field read, so the caller must not delete that handle afterwards.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_MAIL.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_NOACCOUNT_20001']"
		[Register ("ERROR_NOACCOUNT_20001")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorNoaccount20001 {
			get {
				// The numeric suffix is part of the Java constant name.
				// ValueOf("ERROR_NOACCOUNT_20001") resolves to the same constant this property
				// reads, while ValueOf("ERROR_NOACCOUNT") matches no constant shown here.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOACCOUNT_20001.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_NOEVRIVANID_40004']"
		[Register ("ERROR_NOEVRIVANID_40004")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorNoevrivanid40004 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOEVRIVANID_40004.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_NOLOGIN']"
		[Register ("ERROR_NOLOGIN")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorNologin {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOLOGIN.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_NOPARAM_10001']"
		[Register ("ERROR_NOPARAM_10001")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorNoparam10001 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOPARAM_10001.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_PASSWORD_40005']"
		[Register ("ERROR_PASSWORD_40005")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorPassword40005 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_PASSWORD_40005.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_REGISTERED_40001']"
		[Register ("ERROR_REGISTERED_40001")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorRegistered40001 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_REGISTERED_40001.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_SAME_ID_40002']"
		[Register ("ERROR_SAME_ID_40002")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorSameId40002 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_SAME_ID_40002.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_SENDMAIL4_40003']"
		[Register ("ERROR_SENDMAIL4_40003")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorSendmail440003 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_SENDMAIL4_40003.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='ERROR_SENDMAIL_20002']"
		[Register ("ERROR_SENDMAIL_20002")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType ErrorSendmail20002 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("ERROR_SENDMAIL_20002.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='NETWORK_ERROR']"
		[Register ("NETWORK_ERROR")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType NetworkError {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("NETWORK_ERROR.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/field[@name='SUCCESS']"
		[Register ("SUCCESS")]
		public static global::Com.Garnorex.Auth.MailAccountReviseResultType Success {
			get {
				// No value is stored between calls: reading Success twice performs two separate
				// JNI field reads and two wrap operations.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (_members.StaticFields.GetObjectValue ("SUCCESS.Lcom/garnorex/auth/MailAccountReviseResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the inherited class_ref with the JNI class handle of this enum, so internal
		/// binding code that asks this type for its class gets
		/// com/garnorex/auth/MailAccountReviseResultType and not the base enum class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared static members rather than per-instance ones. Member access the base
		/// class performs through an instance therefore resolves against this Java class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1822:MarkMembersAsStatic",
			Justification = "This is an instance property on Java object instances and can not be made static.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Both threshold properties name this class: the handle comes from the same peer type as
		/// class_ref, and ThresholdType is the managed type registered in _members, so the two
		/// describe one class.
		/// </summary>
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
		/// No public constructor exists, so managed code cannot create new enum values. Instances
		/// come only from the Java side, as wrappers built with this (IntPtr, JniHandleOwnership)
		/// form when a Java reference is turned into a managed peer.
		/// </summary>
		internal MailAccountReviseResultType (IntPtr javaReference, JniHandleOwnership transfer) 
				: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/garnorex/auth/MailAccountReviseResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.MailAccountReviseResultType ValueOf (string p0)
		{
			// Creates a Java string holding the name as a local reference that this method owns
			// and must release itself, unlike the result handle, which is passed on with
			// TransferLocalRef.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// The one-element argument buffer is stack-allocated, which requires the unsafe
				// context. It lives only for this call, which is all the JNI invocation needs.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// The method key joins the Java method name and its JNI signature: one String
				// parameter, returning this enum type. Java's generated valueOf matches names
				// exactly and case-sensitively and throws for an unknown name, so
				// ValueOf("success") does not return Success, and the Java exception surfaces in
				// the managed caller.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garnorex/auth/MailAccountReviseResultType;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.MailAccountReviseResultType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs whether the call returns or throws, so the Java string created above is
				// always released, including when valueOf rejects the name.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='MailAccountReviseResultType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/garnorex/auth/MailAccountReviseResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.MailAccountReviseResultType[] Values ()
		{
			// Calls the enum's static values() with no arguments, hence null for the argument
			// pointer, and converts the returned Java array into a managed array of this type.
			// Java returns the constants in their declaration order, which need not match the
			// alphabetical order of the properties above. Each call yields a new managed array, so
			// changing it does not affect later calls.
			return (global::Com.Garnorex.Auth.MailAccountReviseResultType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/garnorex/auth/MailAccountReviseResultType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garnorex.Auth.MailAccountReviseResultType));
		}

	}
}
