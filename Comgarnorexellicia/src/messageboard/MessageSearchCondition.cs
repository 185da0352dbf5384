/*
 * Paging and filter settings for a message search: a category constant, a type constant and an
 * optional name.
 */
namespace com.garnorex.ellicia.messageboard
{
	public class MessageSearchCondition
	{
		public static sbyte CATEGORY_TWEET = 1;

		public static sbyte CATEGORY_PARTY = 2;

		public static sbyte CATEGORY_GUILD = 3;

		public static sbyte CATEGORY_FRIEND = 4;

		public static sbyte CATEGORY_TRADE = 5;

		public static sbyte CATEGORY_GUILD_BOARD = 6;

		public static sbyte TYPE_NON = 0;

		public static sbyte TYPE_PARTY = 1;

		public static sbyte TYPE_GUILD = 2;

		public static sbyte TYPE_FRIEND = 3;

		public static sbyte TYPE_MYSELF = 4;

		public int page;

		public int length;

		public int total;

		public sbyte category;

		public sbyte type;

		public string name;

		/// <summary>
		/// Starts at page 1 with 30 entries per page, total 0, type TYPE_NON and no name filter.
		/// </summary>
		public MessageSearchCondition(sbyte category)
		{
			this.page = 1;
			this.length = 30;
			this.total = 0;
			this.category = category;
			this.type = 0;
			this.name = null;
		}
	}
}
