/*
 * Binds the Java class com/example/uuidsample/UUIDLib so managed Android code can create instances
 * and call its static readUUID. One static JniPeerMembers object, built from the Java class name
 * and this type, supplies the class handle, the peer type data and the method invokers that the
 * members below use.
 */
using System;
using System.Text;
using com.garnorex.ellicia;

namespace Com.Example.Uuidsample
{
	[global::Android.Runtime.Register ("com/example/uuidsample/UUIDLib", DoNotGenerateAcw=true)]
	public class UUIDLib : global::Java.Lang.Object {
		/// <summary>
		/// Java class handle, taken from the shared _members lookup.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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
		/// Wraps a Java object that already exists; transfer tells the base class how to treat the
		/// given reference.
		/// </summary>
		protected UUIDLib (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Created once per type; the JNI names and signatures passed to its invokers below are
		/// resolved against this Java class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =  new global::Android.Runtime.XAPeerMembers ("com/example/uuidsample/UUIDLib", typeof (UUIDLib));


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.example.uuidsample']/class[@name='UUIDLib']/constructor[@name='UUIDLib' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe UUIDLib () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java peer is already attached, so no second Java object is
			// made.
			if (Handle != IntPtr.Zero)
				return;
			global::Java.Interop.JniObjectReference native = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The wrapper takes ownership of the new local reference before FinishCreateInstance
			// completes construction.
			SetHandle (native.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.example.uuidsample']/class[@name='UUIDLib']/method[@name='readUUID' and count(parameter)=0]"
		[global::Android.Runtime.Register ("readUUID", "()Ljava/lang/String;", "")]
		public static unsafe string ReadUUID ()
		{
				// Calls the static Java method and converts the returned Java string to a .NET
				// string, releasing the local reference.
				return global::Android.Runtime.JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("readUUID.()Ljava/lang/String;", null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

	}
}
