/*
 * Keeps strings in insertion order in a Hashtable keyed by Integer index 0 to n-1, and getStrings
 * reads those keys back into an array.
 */
namespace com.garnorex.ellicia.master
{
	using Hashtable = java.util.Hashtable;

	class BonusStringList
	{
		private Hashtable hash;

		public BonusStringList()
		{
			hash = new Hashtable();
		}

		public void addData(string data)
		{
			hash.put(new Integer(hash.size()), data);
		}

		public string[] getStrings()
		{
			string[] strs = new string[hash.size()];
			for (int i = 0; i < strs.Length; i++)
			{
				strs[i] = (string) hash.get(new Integer(i));
			}
			return strs;
		}

		public void dispose()
		{
			hash.clear();
		}
	}
}
