/*
 * Container for RefMT entries. get fetches or creates by id in the main table, and getNewRef makes
 * an empty wrapper.
 */
using java;

namespace com.garnorex.ellicia.media.reference
{
    public class RefMTContainer : RefBaseContainer
    {
        public RefMTContainer(int outValue) : base(outValue) { }

        public RefMT get(Integer id, sbyte priority)
        {
            return (RefMT)getRef(id, priority);
        }

        protected override RefBase getNewRef(Integer id, sbyte priority)
        {
            return new RefMT(id, priority);
        }
    }
}
