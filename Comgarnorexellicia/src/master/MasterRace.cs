namespace com.garnorex.ellicia.master
{
	/// <summary>
	/// Race ids run 1..ID_NUM.
	/// </summary>
	public class MasterRace
	{
		public int id;
		public string name;

		/// <summary>
		/// 人間
		/// </summary>
		public static sbyte ID_HUMAN = 1;

		/// <summary>
		/// 悪魔
		/// </summary>
		public static sbyte ID_DEVIL = 2;

		/// <summary>
		/// 魔法生物
		/// </summary>
		public static sbyte ID_MAGIC_CREATURE = 3;

		/// <summary>
		/// アンデッド
		/// </summary>
		public static sbyte ID_ZOMBIE = 4;

		/// <summary>
		/// 龍
		/// </summary>
		public static sbyte ID_DRAGON = 5;

		/// <summary>
		/// 魚
		/// </summary>
		public static sbyte ID_FISH = 6;

		/// <summary>
		/// 昆虫
		/// </summary>
		public static sbyte ID_INSECT = 7;

		/// <summary>
		/// 植物
		/// </summary>
		public static sbyte ID_PLANT = 8;

		/// <summary>
		/// 動物
		/// </summary>
		public static sbyte ID_ANIMAL = 9;

		/// <summary>
		/// スライム
		/// </summary>
		public static sbyte ID_SLIME = 10;

		/// <summary>
		/// 鳥
		/// </summary>
		public static sbyte ID_BIRD = 11;

		/// <summary>
		/// 種族の数
		/// </summary>
		public static sbyte ID_NUM = 11;
	}
}
