/*
 * Represents one owned skill: its id, slot-group state, points and the level that setLevel derives
 * from those points. Ids and levels are both 1-based indexes into the master tables.
 */
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;

namespace com.garnorex.ellicia.skill
{
    public class Skill
    {
        public static int STATE_NO_USE = 1;

        public static int STATE_CURRENT = 2;

        public static int STATE_PRESERVE = 3;

        public static int STATE_GUILD = 4;

        public int id;

        public int state;

        public sbyte level;

        public int point;

        /// <summary>
        /// Must run after point changes, because level is not updated otherwise.
        /// </summary>
        public void setLevel()
        {
            level = (sbyte) MasterData.MASTER_SKILLS[id - 1].getLevel(point);
        }

        public MasterSkill getMaster()
        {
            return MasterData.MASTER_SKILLS[id - 1];
        }

        public SkillLevel getLevelData()
        {
            return getMaster().levels[level - 1];
        }
    }
}
