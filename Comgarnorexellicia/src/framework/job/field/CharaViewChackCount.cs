/*
 * Groups separate counts for opc, monster and npc characters.
 */
namespace com.garnorex.ellicia.framework.job.@field
{
    public struct CharaViewChackCount
    {
        public int opcCount;
        public int monsCount;
        public int npcCount;
    }
}
