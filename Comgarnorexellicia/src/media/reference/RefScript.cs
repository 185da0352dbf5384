
/*
 * Holds raw script bytes as a reference-counted resource; create stores the given array as is.
 * dispose clears the file name and the data, then requests a collection.
 */
namespace com.garnorex.ellicia.media.reference
{
    public class RefScript : RefBase
    {
        public string fileName;
        public sbyte[] scriptData;

        public RefScript(Integer id, sbyte priority) :
            base(id, priority)
        {

        }

        /// <summary>
        /// Unlike the other wrappers' direct constructors, this one starts at PRIORITY_SCRIPT
        /// rather than PRIORITY_MIN.
        /// </summary>
        public RefScript(Integer id, sbyte[] data) :
            base(id, RefBase.PRIORITY_SCRIPT)
        {
            this.scriptData = data;
        }

        public override void create(sbyte[] data)
        {
            scriptData = data;
            isCreated = true;
        }

        public override void dispose()
        {
            base.dispose();
            fileName = null;
            if (scriptData != null)
            {
                scriptData = null;
                Tools_common.SystemGCCollect();
            }
        }

    }
}
