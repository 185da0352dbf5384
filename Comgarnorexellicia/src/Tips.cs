using System;
namespace com.garnorex.ellicia {
	namespace ui {
		
		/// <summary> TIPS取得処理
		/// 
		/// @作成日 平成17年09月27日(火)
		/// </summary>
		public class Tips
		{
			/// <summary> (String[][])TIPSデータ
			/// </summary>
			private static System.String[][] MESSAGES;
			
			/// <summary> (boolean)初回表示
			/// </summary>
			private static bool isFirst;
			
			/// <summary> (int)アクセス番号
			/// </summary>
			private static int COUNT;
			
			/// <summary> TIPSデータ読み込み処理
			/// </summary>
			public static void  load()
			{
			}
			
			/// <summary> TIPSをとって来る【現在とFINDManagerの初期化】
			/// </summary>
			/// <returns>(String[])response</returns>
			public static System.String[] getTips()
			{
				// Called with no argument, it steps forward. On the first call it returns entry 0
				// instead.
				return Tips.getTips(1);
			}
			
			/// <summary> TIPSをとって来る
			/// </summary>
			/// <param name="add">(int)方向指定 今(0) 次(1) 前(-1)</param>
			/// <returns>(String[])response</returns>
			public static System.String[] getTips(int add)
			{
				// Returns null until MESSAGES has been filled.
				if (MESSAGES == null)
					return null;
				if (isFirst)
				{
					// 初回なら回答を取得
					isFirst = false;
					COUNT = 0;
					return MESSAGES[COUNT];
				}
				// Wraps both ways. With 5 entries, stepping -1 from 0 gives 4, and stepping +1
				// from 4 gives 0.
				COUNT += add; // 方向指定
				if (COUNT < 0)
					COUNT = MESSAGES.Length - 1;
				else if (COUNT >= MESSAGES.Length)
					COUNT = 0;
				
				return MESSAGES[COUNT];
			}
		}
	}
}
