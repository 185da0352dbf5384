/*
 * Wraps a MotionTrace as a reference-counted resource. create parses it from raw bytes and sets
 * isCreated. Unlike the other wrappers, dispose calls no dispose on the trace; it only drops the
 * reference and requests a collection.
 */
using com.garnorex.ellicia.mascot;
using com.tordetra.tool;

namespace com.garnorex.ellicia.media.reference
{
    public class RefMT : RefBase	// MotionTrace
    {
        public static int ID_NON_FILE;

        public MotionTrace motionTrace;

        public RefMT(Integer id, sbyte priority)	: base(id, priority)
        {
        }

        /// <summary>
        /// Wraps an existing trace at PRIORITY_MIN, leaving isCreated false.
        /// </summary>
        public RefMT(Integer id, MotionTrace mt) :
            base(id, RefBase.PRIORITY_MIN)
        {
            this.motionTrace = mt;
        }

        public override void create(sbyte[] data)
        {
            motionTrace = MotionTrace.createInstance(data);
            isCreated = true;
        }

        public override void dispose()
        {
            base.dispose();
            if (motionTrace != null)
            {
                motionTrace = null;
                Tools_common.SystemGCCollect();
            }
        }

    }
}
