/*
 * Wraps a Group as a reference-counted resource. create builds it from raw bytes and marks the
 * entry created, while dispose releases the group, drops it and requests a collection.
 */
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.media.reference
{
    public class RefD4D : RefBase
    {

        public Group mGroup;

        public RefD4D(Integer id, sbyte priority)
            : base(id, priority)
        {
        }

        /// <summary>
        /// Wraps an existing group; isCreated stays false and the priority starts at PRIORITY_MIN.
        /// </summary>
        public RefD4D(Integer id, Group grp) : base(id, RefBase.PRIORITY_MIN)
        {
            this.mGroup = grp;
        }

        public override void create(sbyte[] data)
        {
            mGroup = (Group)Object3D.createInstance(data);
            isCreated = true;
        }

        public override void dispose()
        {
            base.dispose();
            if (mGroup != null)
            {
                mGroup.dispose();
                mGroup = null;
                Tools_common.SystemGCCollect();
            }
        }

    }
}
