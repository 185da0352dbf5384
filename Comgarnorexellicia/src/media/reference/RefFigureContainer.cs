/*
 * Container for RefFigure entries. get and getEffect fetch or create by id in the main or the
 * effect table, and getNewRef makes an empty wrapper for a missing id.
 */
using java;

namespace com.garnorex.ellicia.media.reference
{
    public class RefFigureContainer : RefBaseContainer
    {
        public RefFigureContainer(int outValue) : base(outValue) { }

        public RefFigure get(Integer id, sbyte priority)
        {
            return (RefFigure)getRef(id, priority);
        }

        public RefFigure getEffect(Integer id, sbyte priority)
        {
            return (RefFigure)getEffectRef(id, priority);
        }

        protected override RefBase getNewRef(Integer id, sbyte priority)
        {
            return new RefFigure(id, priority);
        }
    }
}
