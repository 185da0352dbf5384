/*
 * Exposes the Java enum com/garnorex/auth/LegacyAuthResultType to managed code as a sealed class.
 * Its constants are read-only static properties, and each one fetches its Java static field on
 * every access and wraps the reference it gets back. ValueOf turns a constant's Java name into the
 * constant, and Values lists all of them, both by calling the enum's static Java methods. The
 * static properties and both static methods resolve through the single _members table, keyed by
 * the JNI class name.
 */
using System;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;


namespace Com.Garnorex.Auth {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']"
	[global::Android.Runtime.Register ("com/garnorex/auth/LegacyAuthResultType", DoNotGenerateAcw=true)]
	public sealed class LegacyAuthResultType : global::Java.Lang.Enum {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/field[@name='ERROR_DEFAULT_10001']"
		[Register ("ERROR_DEFAULT_10001")]
		public static global::Com.Garnorex.Auth.LegacyAuthResultType ErrorDefault10001 {
			// Looks up the static field by its exact Java name and type descriptor, then wraps the
			// returned local reference, which the wrapper takes over.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_DEFAULT_10001.Lcom/garnorex/auth/LegacyAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/field[@name='ERROR_MASTERTOKEN_EXPIRATION_10003']"
		[Register ("ERROR_MASTERTOKEN_EXPIRATION_10003")]
		public static global::Com.Garnorex.Auth.LegacyAuthResultType ErrorMastertokenExpiration10003 {
			// The managed property name differs from the Java field name; the Register attribute
			// and the lookup key both use the Java spelling.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_MASTERTOKEN_EXPIRATION_10003.Lcom/garnorex/auth/LegacyAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/field[@name='ERROR_NETWORK']"
		[Register ("ERROR_NETWORK")]
		public static global::Com.Garnorex.Auth.LegacyAuthResultType ErrorNetwork {
			// Reads the field again on every access; no managed copy of the constant is stored.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_NETWORK.Lcom/garnorex/auth/LegacyAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/field[@name='ERROR_NOPARAM_10002']"
		[Register ("ERROR_NOPARAM_10002")]
		public static global::Com.Garnorex.Auth.LegacyAuthResultType ErrorNoparam10002 {
			// Digits in the Java field name are part of the lookup key and must match the Java
			// enum exactly.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOPARAM_10002.Lcom/garnorex/auth/LegacyAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/field[@name='ERROR_NOUSER_20001']"
		[Register ("ERROR_NOUSER_20001")]
		public static global::Com.Garnorex.Auth.LegacyAuthResultType ErrorNouser20001 {
			// One JNI static field read per access, followed by a wrapper lookup for the returned
			// reference.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_NOUSER_20001.Lcom/garnorex/auth/LegacyAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/field[@name='ERROR_UNNECESSARY_20003']"
		[Register ("ERROR_UNNECESSARY_20003")]
		public static global::Com.Garnorex.Auth.LegacyAuthResultType ErrorUnnecessary20003 {
			// The field key joins the field name and the enum's type descriptor with a dot.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_UNNECESSARY_20003.Lcom/garnorex/auth/LegacyAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/field[@name='ERROR_UPDATE_MISS_20002']"
		[Register ("ERROR_UPDATE_MISS_20002")]
		public static global::Com.Garnorex.Auth.LegacyAuthResultType ErrorUpdateMiss20002 {
			// Same lookup pattern as the other constants; a misspelled name fails only at run
			// time.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (_members.StaticFields.GetObjectValue ("ERROR_UPDATE_MISS_20002.Lcom/garnorex/auth/LegacyAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/field[@name='SUCCESS']"
		[Register ("SUCCESS")]
		public static global::Com.Garnorex.Auth.LegacyAuthResultType Success {
			// Reads the SUCCESS constant the same way as the error constants.
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (_members.StaticFields.GetObjectValue ("SUCCESS.Lcom/garnorex/auth/LegacyAuthResultType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// JNI handle of this enum class, taken from the shared member table.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the Java.Lang.Enum base this enum's member table for the members it inherits.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Bound Java class reported to the base; it is the same handle class_ref returns.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type that _members was created for; the class is sealed, so this is always
		/// LegacyAuthResultType.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal, so only the binding runtime wraps Java constants that already exist; managed
		/// code cannot add values.
		/// </summary>
		internal LegacyAuthResultType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Member table keyed by the JNI class name, which the field reads, ValueOf and Values all
		/// use.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/garnorex/auth/LegacyAuthResultType", typeof (LegacyAuthResultType));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/garnorex/auth/LegacyAuthResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.LegacyAuthResultType ValueOf (string p0)
		{
			// Creates a Java string local reference for the name; the finally block deletes it
			// even if the call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// One argument slot on the stack, holding the Java name string.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Calls the static Java valueOf; a name that matches none of the constants makes
				// Java throw, and the error surfaces here.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/garnorex/auth/LegacyAuthResultType;", __args);
				// Wraps the matching constant, taking over the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Garnorex.Auth.LegacyAuthResultType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.garnorex.auth']/class[@name='LegacyAuthResultType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/garnorex/auth/LegacyAuthResultType;", "")]
		public static unsafe global::Com.Garnorex.Auth.LegacyAuthResultType[] Values ()
		{
			const string __id = "values.()[Lcom/garnorex/auth/LegacyAuthResultType;";
			try {
				// Calls the static Java values() with no arguments; each call returns a new Java
				// array, in declaration order.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Converts each Java element to its managed wrapper and takes over the array's
				// local reference.
				return (global::Com.Garnorex.Auth.LegacyAuthResultType[])JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Garnorex.Auth.LegacyAuthResultType));
			} finally {
			}
		}

	}
}
