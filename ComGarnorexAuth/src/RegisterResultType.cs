/*
 * Exposes the Java enum com.garnorex.auth.RegisterResultType to managed code as a sealed
 * Java.Lang.Enum subclass. The constants are read on demand from the Java class rather than stored
 * in C#, so each property access is a JNI static-field read followed by wrapping the returned
 * reference. ValueOf maps a Java constant name to its value, and Values returns every constant.
 * All of these, together with the peer-type overrides, use one static JniPeerMembers instance
 * keyed by the JNI class name. Only the Java side can produce instances, which the internal handle
 * constructor wraps.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']"
	[global::Android.Runtime.Register ("com/garnorex/auth/RegisterResultType", DoNotGenerateAcw=true)]
	public sealed class RegisterResultType : global::Java.Lang.Enum {


		    /// <summary>
		    /// One instance for the whole type. Renaming the Java class or package requires
		    /// changing this string, every signature string below and the Register attribute
		    /// together, since each refers to the class by its JNI name.
		    /// </summary>
		    static readonly JniPeerMembers _members = new XAPeerMembers ("com/garnorex/auth/RegisterResultType", typeof (RegisterResultType));
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='ERROR_CHECKMAILERROR']"
		[Register ("ERROR_CHECKMAILERROR")]
		public static global::Com.Garnorex.Auth.RegisterResultType ErrorCheckmailerror {
			get {
				// The getter reads the static field and immediately wraps its handle. With
				// TransferLocalRef, GetObject takes over the local reference, so no manual delete
				// follows here, unlike the string in ValueOf.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("ERROR_CHECKMAILERROR.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='ERROR_MAIL_40003']"
		[Register ("ERROR_MAIL_40003")]
		public static global::Com.Garnorex.Auth.RegisterResultType ErrorMail40003 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("ERROR_MAIL_40003.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='ERROR_PARAM_10001']"
		[Register ("ERROR_PARAM_10001")]
		public static global::Com.Garnorex.Auth.RegisterResultType ErrorParam10001 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("ERROR_PARAM_10001.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='ERROR_PASSWORD_CHARCOUNT']"
		[Register ("ERROR_PASSWORD_CHARCOUNT")]
		public static global::Com.Garnorex.Auth.RegisterResultType ErrorPasswordCharcount {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("ERROR_PASSWORD_CHARCOUNT.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='ERROR_PASSWORD_CHARS']"
		[Register ("ERROR_PASSWORD_CHARS")]
		public static global::Com.Garnorex.Auth.RegisterResultType ErrorPasswordChars {
			get {
				// Java constant names are distinct even when they are close, so the exact string
				// decides the match. ValueOf("ERROR_PASSWORD_CHARS") yields this value, while
				// ValueOf("ERROR_PASSWORD_CHARCOUNT") yields ErrorPasswordCharcount.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("ERROR_PASSWORD_CHARS.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='ERROR_PASSWORD_NOSAME']"
		[Register ("ERROR_PASSWORD_NOSAME")]
		public static global::Com.Garnorex.Auth.RegisterResultType ErrorPasswordNosame {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("ERROR_PASSWORD_NOSAME.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='ERROR_REGISTERED_40001']"
		[Register ("ERROR_REGISTERED_40001")]
		public static global::Com.Garnorex.Auth.RegisterResultType ErrorRegistered40001 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("ERROR_REGISTERED_40001.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='ERROR_SAME_ID_40002']"
		[Register ("ERROR_SAME_ID_40002")]
		public static global::Com.Garnorex.Auth.RegisterResultType ErrorSameId40002 {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("ERROR_SAME_ID_40002.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='NETWORK_ERROR']"
		[Register ("NETWORK_ERROR")]
		public static global::Com.Garnorex.Auth.RegisterResultType NetworkError {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("NETWORK_ERROR.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/field[@name='SUCCESS']"
		[Register ("SUCCESS")]
		public static global::Com.Garnorex.Auth.RegisterResultType Success {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (_members.StaticFields.GetObjectValue ("SUCCESS.Lcom/garnorex/auth/RegisterResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the inherited class_ref so internal lookups on this type return this enum's JNI
		/// class handle.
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
			// Returns the shared static members, so the base type's instance-side member lookups
			// target RegisterResultType.
			get {
				return _members;
			}
		}

		/// <summary>
		/// Takes its handle from the same JniPeerType as class_ref, so both report one Java class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1822:MarkMembersAsStatic",
			Justification = "This is an instance property on Java object instances and can not be made static.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass { get { return _members.JniPeerType.PeerReference.Handle; } }

		/// <summary>
		/// The managed counterpart of ThresholdClass, taken from the type registered in _members.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Performance", "CA1822:MarkMembersAsStatic",
			Justification = "This is an instance property on Java object instances and can not be made static.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType { get { return _members.ManagedPeerType; } }

		/// <summary>
		/// The only constructor, and it is internal. It wraps a reference that already exists on
		/// the Java side, and the ownership mode tells the base class whether it now owns that
		/// handle.
		/// </summary>
		internal RegisterResultType (IntPtr javaReference, JniHandleOwnership transfer) 
				: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/garnorex/auth/RegisterResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.RegisterResultType ValueOf (string p0)
		{
			// Converts the managed name into a Java string local reference. Because it is released
			// in finally, no path out of this method leaves it allocated.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Invokes the static Java method valueOf(String), identified by name and full
				// signature. For an unknown name, such as "SUCCESS " with a trailing space, Java's
				// enum valueOf throws instead of returning a value.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garnorex/auth/RegisterResultType;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.RegisterResultType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deleting the name string is the caller's job here, because NewString handed it
				// to this method and nothing passed ownership on.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='RegisterResultType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/garnorex/auth/RegisterResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.RegisterResultType[] Values ()
		{
			// values() takes no parameters, so no argument buffer is allocated. GetArray copies
			// the result into a new managed array in Java declaration order and takes over the
			// Java array's local reference.
			return (global::Com.Garnorex.Auth.RegisterResultType[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/garnorex/auth/RegisterResultType;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garnorex.Auth.RegisterResultType));
		}

	}
}
