/*
 * Groups three character counters, including a small model-creation count.
 */
namespace com.garnorex.ellicia.framework.job.field
{
    public struct CharaCount
    {
        public int opcCount;
        public int ptmCount;
        public sbyte modelCreateCount;
    }
}
