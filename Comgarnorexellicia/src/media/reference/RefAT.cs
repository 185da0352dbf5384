/*
 * Wraps an ActionTable as a reference-counted resource. create builds the table from raw bytes and
 * marks the entry created. dispose releases the table, drops it and requests a garbage collection.
 */
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.media.reference
{
    public class RefAT : RefBase
    {

        public ActionTable actionTable;

        public RefAT(Integer id, sbyte priority)
            : base(id, priority)
        {
        }

        /// <summary>
        /// Wraps an already built table: isCreated stays false and the priority starts at
        /// PRIORITY_MIN.
        /// </summary>
        public RefAT(Integer id, ActionTable at) :
            base(id, RefBase.PRIORITY_MIN)
        {
            this.actionTable = at;
        }

        public override void create(sbyte[] data)
        {
            actionTable = (ActionTable)Object3D.createInstance(data);
            isCreated = true;
        }

        public override void dispose()
        {
            base.dispose();
            if (actionTable != null)
            {
                actionTable.dispose();
                actionTable = null;
                Tools_common.SystemGCCollect();
            }
        }

    }
}
