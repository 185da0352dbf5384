/*
 * Binds the Java enum com.garnorex.auth.PasswordResetResultType into C# as a sealed Java.Lang.Enum
 * subclass. Its values are never created in managed code: each static property fetches a Java
 * static field, and ValueOf and Values invoke the enum's own static methods. All of these go
 * through one static JniPeerMembers instance registered under the JNI class name. The peer
 * overrides expose that same instance and class handle to the binding base classes.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garnorex.auth']/class[@name='PasswordResetResultType']"
	[global::Android.Runtime.Register ("com/garnorex/auth/PasswordResetResultType", DoNotGenerateAcw=true)]
	public sealed class PasswordResetResultType : global::Java.Lang.Enum {


		    /// <summary>
		    /// Built once per type and reused by every getter, both static methods and the
		    /// overrides. The Java class name here must match the Register attribute above, since
		    /// both identify the same Java class.
		    /// </summary>
		    static readonly JniPeerMembers _members = new XAPeerMembers ("com/garnorex/auth/PasswordResetResultType", typeof (PasswordResetResultType));
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='PasswordResetResultType']/field[@name='ERROR_MAIL']"
		[Register ("ERROR_MAIL")]
		public static global::Com.Garnorex.Auth.PasswordResetResultType ErrorMail {
			get {
				// Field lookups use the "NAME.Ldescriptor;" form. The part before the dot is the
				// exact Java constant name, and the part after is the field's JNI type, which for
				// enum constants is the enum class itself.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.PasswordResetResultType> (_members.StaticFields.GetObjectValue ("ERROR_MAIL.Lcom/garnorex/auth/PasswordResetResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='PasswordResetResultType']/field[@name='ERROR_MAILSERVERTIMEOUT_20001']"
		[Register ("ERROR_MAILSERVERTIMEOUT_20001")]
		public static global::Com.Garnorex.Auth.PasswordResetResultType ErrorMailservertimeout20001 {
			get {
				// The managed property name drops the underscores and recases the Java name, but
				// lookups by string still need the Java spelling. ErrorMailservertimeout20001
				// corresponds to ValueOf("ERROR_MAILSERVERTIMEOUT_20001").
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.PasswordResetResultType> (_members.StaticFields.GetObjectValue ("ERROR_MAILSERVERTIMEOUT_20001.Lcom/garnorex/auth/PasswordResetResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='PasswordResetResultType']/field[@name='ERROR_MAIL_COUNT_40003']"
		[Register ("ERROR_MAIL_COUNT_40003")]
		public static global::Com.Garnorex.Auth.PasswordResetResultType ErrorMailCount40003 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.PasswordResetResultType> (_members.StaticFields.GetObjectValue ("ERROR_MAIL_COUNT_40003.Lcom/garnorex/auth/PasswordResetResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='PasswordResetResultType']/field[@name='ERROR_NOACCOUNT_20002']"
		[Register ("ERROR_NOACCOUNT_20002")]
		public static global::Com.Garnorex.Auth.PasswordResetResultType ErrorNoaccount20002 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.PasswordResetResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOACCOUNT_20002.Lcom/garnorex/auth/PasswordResetResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='PasswordResetResultType']/field[@name='NETWORK_ERROR']"
		[Register ("NETWORK_ERROR")]
		public static global::Com.Garnorex.Auth.PasswordResetResultType NetworkError {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.PasswordResetResultType> (_members.StaticFields.GetObjectValue ("NETWORK_ERROR.Lcom/garnorex/auth/PasswordResetResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='PasswordResetResultType']/field[@name='SUCCESS']"
		[Register ("SUCCESS")]
		public static global::Com.Garnorex.Auth.PasswordResetResultType Success {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.PasswordResetResultType> (_members.StaticFields.GetObjectValue ("SUCCESS.Lcom/garnorex/auth/PasswordResetResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The new modifier hides the base class's class_ref. Internal code that asks for this
		/// type's class receives the PasswordResetResultType handle from the shared members.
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
		/// Declared internal, and no other constructor is shown, so outside code can obtain values
		/// only through the static properties, ValueOf or Values.
		/// </summary>
		internal PasswordResetResultType (IntPtr javaReference, JniHandleOwnership transfer) 
				: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='PasswordResetResultType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/garnorex/auth/PasswordResetResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.PasswordResetResultType ValueOf (string p0)
		{
			// The managed name is copied into a new Java string. This method releases that string,
			// while ownership of the returned enum reference passes to GetObject.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// If the name matches no constant, Java's valueOf throws, and the finally block
				// still releases the string before the exception reaches the caller.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garnorex/auth/PasswordResetResultType;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.PasswordResetResultType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Placed in finally so a thrown Java exception cannot leave the name string's
				// local reference behind.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='PasswordResetResultType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/garnorex/auth/PasswordResetResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.PasswordResetResultType[] Values ()
		{
			// A null argument pointer matches values() taking no parameters. The returned Java
			// array's local reference passes to GetArray, which builds a managed array of this
			// type in Java declaration order.
			return (global::Com.Garnorex.Auth.PasswordResetResultType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/garnorex/auth/PasswordResetResultType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garnorex.Auth.PasswordResetResultType));
		}

	}
}
