/*
 * History entry of one emotion motion, holding a single type byte. The TYPE_ values are the ones
 * EmotionAction.createInstance maps to motion indexes. next and prev allow a doubly linked list,
 * though read sets only type.
 */
using java.io;

namespace com.garnorex.ellicia.character.log
{
	/// <summary>感情モーションの履歴</summary>
	public class EmotionLog
	{
		/// <summary>ばいばい</summary>
		public static sbyte TYPE_BYEBYE = 1;
		/// <summary>ばんざーい</summary>
		public static sbyte TYPE_GREAT = 2;
		/// <summary>うぃーす</summary>
		public static sbyte TYPE_GUTSPOSE = 3;
		/// <summary>しょんぼり</summary>
		public static sbyte TYPE_DISAPPONTED = 4;
		/// <summary>きょとん</summary>
		public static sbyte TYPE_SURPRISED = 5;
		/// <summary>ぴょんぴょん</summary>
		public static sbyte TYPE_JUMP = 6;
		/// <summary>ひざを屈伸</summary>
		public static sbyte TYPE_KNEEDOWN = 7;
		/// <summary>釣り:キャスト</summary>
		public static sbyte TYPE_FISHING_CAST = 8;
		/// <summary>釣り:失敗</summary>
		public static sbyte TYPE_FISHING_FAILED = 9;
		/// <summary>釣り:終了</summary>
		public static sbyte TYPE_FISHING_FINISH = 10;

		/// <summary>感情モーションのタイプ</summary>
		public sbyte type;

		public EmotionLog next;

		public EmotionLog prev;

		/// <summary>履歴の読み込み</summary>
		/// <param name="dis">入力ストリーム</param>
		public void read(DataInputStream dis) {
			// For type 1 owners, a value outside 1 to 10 makes EmotionAction.createInstance return
			// null.
			type = dis.readByte();
		}
	}
}
