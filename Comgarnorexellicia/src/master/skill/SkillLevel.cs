/*
 * One skill level as filled by MasterSkill.read: a 1-based proficiency id and two scale factors.
 */
namespace com.garnorex.ellicia.master.skill
{
	public class SkillLevel
	{
		public int skillPointId;

		public float scale;

		public float buffScale;
	}
}
