/*
 * Container for RefMbac entries. get fetches or creates by id in the main table, and getNewRef
 * makes an empty wrapper for a missing id.
 */
using java;

namespace com.garnorex.ellicia.media.reference
{
    public class RefMbacContainer : RefBaseContainer
    {
        public RefMbacContainer(int outValue) : base(outValue) { }

        public RefMbac get(Integer id, sbyte priority)
        {
            return (RefMbac)getRef(id, priority);
        }

        protected override RefBase getNewRef(Integer id, sbyte priority)
        {
            return new RefMbac(id, priority);
        }
    }
}
