using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Garnorex.Auth {
	/// <summary>
	/// IGarnorexAuthListener interface
	/// </summary>
	[Register ("com/garnorex/auth/GarnorexAuthListener", "", "Com.Garnorex.Auth.IGarnorexAuthListenerInvoker")]
	public interface IGarnorexAuthListener : IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// onAuthFinish(ResultCode p0) method
		/// </summary>
		[Register ("onAuthFinish", "(Lcom/garnorex/auth/ResultCode;)V", "GetOnAuthFinish_Lcom_garnorex_auth_ResultCode_Handler:Com.Garnorex.Auth.IGarnorexAuthListenerInvoker, CyleTro")]
		void OnAuthFinish (Com.Garnorex.Auth.ResultCode p0);

		/// <summary>
		/// onCheckToken(Boolean p0) method
		/// </summary>
		[Register ("onCheckToken", "(Z)V", "GetOnCheckToken_ZHandler:Com.Garnorex.Auth.IGarnorexAuthListenerInvoker, CyleTro")]
		void OnCheckToken (bool p0);

		/// <summary>
		/// onCloseMenu() method
		/// </summary>
		[Register ("onCloseMenu", "()V", "GetOnCloseMenuHandler:Com.Garnorex.Auth.IGarnorexAuthListenerInvoker, CyleTro")]
		void OnCloseMenu ();

		/// <summary>
		/// onLoginFinish() method
		/// </summary>
		[Register ("onLoginFinish", "()V", "GetOnLoginFinishHandler:Com.Garnorex.Auth.IGarnorexAuthListenerInvoker, CyleTro")]
		void OnLoginFinish ();

		/// <summary>
		/// onOtherEvent(String p0) method
		/// </summary>
		[Register ("onOtherEvent", "(Ljava/lang/String;)V", "GetOnOtherEvent_Ljava_lang_String_Handler:Com.Garnorex.Auth.IGarnorexAuthListenerInvoker, CyleTro")]
		void OnOtherEvent (string p0);

		/// <summary>
		/// onRefreshToken(Boolean p0) method
		/// </summary>
		[Register ("onRefreshToken", "(Z)V", "GetOnRefreshToken_ZHandler:Com.Garnorex.Auth.IGarnorexAuthListenerInvoker, CyleTro")]
		void OnRefreshToken (bool p0);
	}
}
