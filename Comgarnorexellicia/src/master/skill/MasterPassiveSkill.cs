/*
 * A passive skill that reads only the shared skill fields and marks itself passive.
 */
using java.io;

namespace com.garnorex.ellicia.master.skill
{
	public class MasterPassiveSkill : MasterSkill
	{
		public MasterPassiveSkill()
		{
			isPassive = true;
		}

		public override void read(DataInputStream dis)
		{
			base.read(dis);
		}
	}
}
