/*
 * Holds constant web-service endpoint strings. Most of them append a path to the shared base url0,
 * while the browser-registration and free-course entries are standalone addresses that end in a
 * query marker.
 */
using System;
using com.garnorex.ellicia.media;


namespace com.garnorex.ellicia{
	
	public class WebAPIConfig{
		public const String url0="http://service.example/api/";
		
		//初回ブラウザ誘導チェック
		public const String URL_FIRST_BROWSER_CHECK=url0+"checkOpenBrowser";
		public const String URL_FIRST_BROWSER="http://service.example/register?";
		
		public const String URL_GAME_MAINTENANCE_CHECK=url0+"checkGameMaintenance";
		
		//タイトル画像表示チェック
		public const String URL_TITLE_DISPLAY_CHECK=url0+"checkDisplayTitle";


		///無料にする
		public const String URL_SET_FREE_COURSE="http://service.example/register_free?";
	
		
		
		//お知らせタイトル表示
		public const String GET_TOPIC_LIST=url0+"getTopicList";
		
		
		public WebAPIConfig ()
		{
		}
	}
}
