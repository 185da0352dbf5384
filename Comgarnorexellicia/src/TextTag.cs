/*
 * Recognises a script tag at the very start of a string and returns it as a TextTag, or null if
 * there is none. mText keeps the whole tag text, so callers can see how far it reaches.
 */
using System;

namespace com.garnorex.ellicia
{
	public class TextTag
	{
		public static TextTag checkTag(string str)
		{
			TextTag result = null;
			if (str.Length >= TextTag.TAG_STR_HEAD.Length + ">".Length)
			{
				if (str.IndexOf(TextTag.TAG_STR_HEAD) == 0)
				{
					// The closing '>' is searched for only after the head, so the tag ends at the
					// first '>' that follows it.
					int num = str.IndexOf(">", TextTag.TAG_STR_HEAD.Length);
					if (num >= 0)
					{
						string text = str.Substring(0, num + 1);
						// Strips the head and the closing '>' to get the inner text, e.g.
						// "<#scripttag_emoji:3>hi" gives "emoji:3".
						string text2 = text.Substring(TextTag.TAG_STR_HEAD.Length, text.Length - (TextTag.TAG_STR_HEAD.Length + ">".Length));
						if (text2.Contains(TextTag.TAG_EMOJI))
						{
							string[] array = text2.Split(new char[]
							{
								':'
							});
							// Needs at least one ':'; "emoji:3" gives mKind "emoji" and mParameter
							// ["3"].
							if (array.Length >= 2)
							{
								result = new TextTag();
								result.mParameter = new string[array.Length - 1];
								for (int i = 0; i < array.Length; i++)
								{
									if (i == 0)
									{
										result.mKind = array[i];
									}
									else
									{
										result.mParameter[i - 1] = array[i];
									}
								}
								result.mText = text;
							}
						}
						else if (text2.Contains(TextTag.TAG_RETURN))
						{
							result = new TextTag();
							result.mKind = text2;
							result.mText = text;
						}
					}
				}
			}
			return result;
		}

		public string mText;

		public string mKind;

		public string[] mParameter;

		private const string TAG_STR_HEAD = "<#scripttag_";

		private const string TAG_STR_TAIL = ">";

		public const string TAG_EMOJI = "emoji";

		public const string TAG_RETURN = "return";

		public const int EMOJI_WIDTH = 24;
	}
}
