/*
 * A plain record of a named skill point with min and max values.
 */
using java.io;

namespace com.garnorex.ellicia.master.skill
{
	public class MasterSkillPoint
	{
		public int id;

		public string name;

		public int max;

		public int min;
	}
}
