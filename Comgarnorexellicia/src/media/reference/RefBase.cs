
/*
 * Holds the common state of every resource wrapper kept by a RefBaseContainer: an id, a reference
 * count, a priority, a release time, and created and disposed flags. Subclasses supply create from
 * raw bytes and extend dispose.
 */
namespace com.garnorex.ellicia.media.reference
{
    public abstract class RefBase
    {
        public static sbyte PRIORITY_SCRIPT = 12;
        public static sbyte PRIORITY_MODEL = 11;
        public static sbyte PRIORITY_FIELDDATA = 10;
        public static sbyte PRIORITY_PC = 9;
        public static sbyte PRIORITY_MOB = 8;
        public static sbyte PRIORITY_NPC = 7;
        public static sbyte PRIORITY_MOUNT = 6;
        public static sbyte PRIORITY_EFFECT = 5;
        public static sbyte PRIORITY_BGM = 4;
        public static sbyte PRIORITY_SE = 3;
        public static sbyte PRIORITY_OPC = 2;
        public static sbyte PRIORITY_MIN = 1;

        public int reference;
        public Integer id;
        /// <summary>
        /// Set at construction and again whenever Out drops the count to zero; clearOne evicts the
        /// idle entry with the smallest value.
        /// </summary>
        public long lastUseTime;
        public sbyte priority;
        public bool isCreated;
        public bool isDispose;

        public abstract void create(sbyte[] data);

        protected RefBase(Integer id, sbyte priority)
        {
            this.id = id;
            this.reference = 0;
            this.priority = priority;
            this.isDispose = false;
            lastUseTime = SystemTool.currentTimeMillis();
        }

        public virtual void dispose()
        {
            this.isDispose = true;
        }

        /// <summary>
        /// Within this method the priority can only rise: 5 then 9 gives 9, while 9 then 5 keeps 9.
        /// Out alone resets it to PRIORITY_MIN.
        /// </summary>
        public void setPriority(sbyte priority)
        {
            if (this.priority < priority)
            {
                this.priority = priority;
            }
        }
    }
}
