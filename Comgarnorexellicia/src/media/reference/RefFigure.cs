/*
 * Wraps a Figure as a reference-counted resource. create builds it from raw bytes and sets
 * isCreated; dispose releases the figure, drops it and requests a collection.
 */
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.media.reference
{
    public class RefFigure : RefBase
    {
        public Figure figure;

        public RefFigure(Integer id, sbyte priority)
            : base(id, priority)
        {
        }
        /// <summary>
        /// Wraps an existing figure; isCreated stays false and the priority starts at PRIORITY_MIN.
        /// </summary>
        public RefFigure(Integer id, Figure figure) :
            base(id, RefBase.PRIORITY_MIN)
        {
            this.figure = figure;
        }

        public override void create(sbyte[] data)
        {
            figure = (Figure)Object3D.createInstance(data);
            isCreated = true;
        }

        public override void dispose()
        {
            base.dispose();
            if (figure != null)
            {
                figure.dispose();
                figure = null;
                Tools_common.SystemGCCollect();
            }
        }

    }
}
