/*
 * Holds one in-game alert: a title, a text and a kind flag. draw() shows the matching platform
 * alert the first time it is called, and m_IsOpen keeps later calls from showing it again.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;		// ApplicationInfo
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using com.garnorex.ellicia;
using com.garnorex.ellicia.config;

namespace com.garnorex.android
{
	public class AndroidDialog
	{
		// Dialog位置
		private int mX = 0;
		private int mY = 0;
		private int mWidth = 0;
		private int mHeight = 0;
		private string mTitle_str;
		private string mContent_str;
		
		private bool m_IsActive = false;
		
		// Dialogを開いているか
		private bool m_IsOpen = false;
		
		// Flag
		private int m_Flag = 0;
		
		//--------
		public AndroidDialog( string title_str, string content_str, int flag )
		{
			mWidth = 200;
			mHeight = 200;
			
			mX = 20;
			mY = 20;
			
			mTitle_str = title_str;
			mContent_str = content_str;

			m_IsOpen = false;
			
			m_Flag = flag;
		}
		
		/// <summary>
		/// Only affects the alert if draw has not shown it yet.
		/// </summary>
		public void setText( string content_str )
		{
			mContent_str = content_str;
		}
		
		//Dialog表示
		public void draw()
		{
			// NetWorkのアラートを表示する場合の前処理
			// ネットワークエラー発生時は、タイトル画面や課金処理画面の可能性が高いため、
			// ダイアログの画面を描画できない場合がある
			// その場合は、ダイアログ表示フラグを立てて、特定の画面になった場合に、ダイアログを表示する
			
			if ( !m_IsOpen )
			{

				// Flag 7 shows the cancel-style web alert; 1 and any other value show the in-game
				// alert.
				switch( m_Flag )
				{
					// NETWORK_ALERT
					case 1:
					default:
						// NETWORK_WARNING_WORD = "データのダウンロード、課金処理に失敗しました。"
						Global_each_platform.Alert_Dialog_OnGame( mTitle_str, mContent_str );
						
						m_IsOpen = true;
						m_IsActive = true;
						
						break;
						
					// NETWORK_CANCELALERT  
					case 7:
					
						//NETWORK_CANCEL_WORD = "通信が切断されました。"
						Global_each_platform.Alert_Dialog_WebCancel( mTitle_str, mContent_str );
						
						m_IsOpen = true;
						m_IsActive = true;

						break;
				}
			}
		}
	}
}
