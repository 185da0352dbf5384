/*
 * Shows a soft keyboard over the game with one shared, lazily created edit box, and hands the
 * typed text to the game canvas when Enter is pressed. ShowKeyboard builds the box on first use
 * and later only makes it visible and resets its text. CloseKeyboard hides and disposes both
 * static fields and nulls them, so the next ShowKeyboard builds a new box and attaches a new key
 * handler.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;		// ApplicationInfo
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using com.garnorex.ellicia;
using com.garnorex.ellicia.config;

namespace com.garnorex.android
{
	public class InputManager
	{
		// androidEditText
		private static AndroidEditText editText = null;
		
		// getSystemService(Context.INPUT_METHOD_SERVICE)
		private static InputMethodManager inputMethodManager = null;

		public static InputManager Instance = new InputManager();

		public InputManager ()
		{
			
		}

		/// <summary>
		/// キーボードを表示するメソッド
		/// </summary>
		/// <param name="defaultMessage">デフォルトの文字</param>
		/// <param name="maxLength">最大の文字数 maxLength=0/256文字 = Off, maxLength!=0 = On</param>
		public static void ShowKeyboard( string defaultMessage = "", int maxLength = -1 )
		{
			int width	= Global.ACTUAL_SCREEN_WIDTH;
			int height1	= Global.ACTUAL_SCREEN_HEIGHT/8;

			// 最初のみ。AndroidEditTextで作って、ContentViewに登録
			bool isNew = ( editText == null );
			if ( editText == null ) 
			{
				editText = new AndroidEditText( Global_each_platform.mContext );

				ViewGroup.LayoutParams layout = new ViewGroup.LayoutParams( width, height1);

				// editTextをContentViewに登録
				Global_each_platform.mActivity.AddContentView( editText, layout );

				editText.SetText( defaultMessage, TextView.BufferType.Normal );
				editText.SetSelection( editText.Length() );
			}
			else
			{
				// 既にキーボードは表示されているので、テキストをセットする
				editText.Visibility = ViewStates.Visible;
				editText.SetText( defaultMessage, TextView.BufferType.Normal );
				editText.SetSelection( editText.Length() );
			}

			//--------
			if ( maxLength >= 0 ) 
			{
				// Any negative length, including the default -1, falls back to a 256-character
				// limit; 0 is passed through as is.
				editText.SetFilters( new IInputFilter[] { new InputFilterLengthFilter(maxLength) } );
			}
			else
			{
				editText.SetFilters( new IInputFilter[] { new InputFilterLengthFilter(256) } );
			}

			//--------
			// API Demosを参考に追加
			inputMethodManager = (InputMethodManager)Global_each_platform.mActivity.GetSystemService(Context.InputMethodService);// getSystemService(Context.INPUT_METHOD_SERVICE);

			// reference https://groups.google.com/forum/#!topic/mono-for-android/88REybhh_F8
			editText.RootView.RequestFocus();
			// The key handler below is attached only to a newly built box, so showing a reused box
			// again adds no second handler that would send the text twice.
			inputMethodManager.ShowSoftInput(editText, ShowFlags.Implicit);

			// Editが完了したときの操作
			if ( isNew ) editText.KeyPress += (sender, e) => 
			{
				// 決定ボタン
				if( e.Event.Action == KeyEventActions.Down && e.KeyCode == Keycode.Enter )
				{
					inputMethodManager.HideSoftInputFromWindow( editText.ApplicationWindowToken, 0 );
				
					// Gone rather than Invisible, so the hidden box takes no layout space while it
					// waits to be shown again.
					editText.Visibility = ViewStates.Gone;

					// Marking Enter handled keeps the press from reaching the edit box's default
					// handling.
					e.Handled = true;

					// 文字列を取得
					string str = ConvertEncoding( editText.EditableText.ToString() );

					Ellicia.gameThread.canvas.processIMEEvent( Consts.CANVAS_IME_RETURN, str );
				}
				else
				{
					// Every other key stays unhandled so normal typing and deleting still work.
					e.Handled = false;
				}
			};
		}

		/// <summary>
		/// 入力された文字をそのまま返す
		/// </summary>
		/// <returns>The encoding.</returns>
		/// <param name="src">Source.</param>
		public static string ConvertEncoding( string src )
		{
			// android版は特に何もしてないみたい
			return src;
		}

		/// <summary>
		/// キーボードを非表示にする
		/// </summary>
		public static void CloseKeyboard()
		{
			if ( inputMethodManager != null )
			{
				// The keyboard is hidden before the manager and box are disposed, because hiding
				// needs the box's window token.
				inputMethodManager.HideSoftInputFromWindow( editText.ApplicationWindowToken, 0 );
				inputMethodManager.Dispose();
				inputMethodManager = null;
			}
			
			if ( editText != null )
			{
				editText.Visibility = ViewStates.Invisible;
				editText.Dispose();
				editText = null;
			}
		}
		
		//--------
		private class AndroidEditText : EditText
		{
			/// <summary>
			/// constructor
			/// </summary>
			/// <param name="context">Android.content.Context</param>
			public AndroidEditText ( Context context ) : 
                base ( context )
			{
				// If setting the colours throws, the box is still built with its default look.
				try
				{
					this.SetTextColor( Color.White );
					this.SetBackgroundColor( Color.Argb( 200, 64, 64, 128 ) );
				}
				catch (Exception)
				{
				}
			}
			
			//--------
			// keyboardのbackを抑制する
			public override bool OnKeyPreIme ( Keycode keyCode, KeyEvent keyEvent )
			{
				// Swallows Back before the keyboard sees it, so the keyboard closes only through
				// Enter or CloseKeyboard.
				if ( keyCode == Keycode.Back ) 
				{
					return true;
				}
				
				return base.OnKeyPreIme( keyCode, keyEvent );
			}
		}
	}
}
