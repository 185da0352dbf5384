/*
 * Container for RefD4D entries. get fetches or creates by id in the main table only, and getNewRef
 * makes the empty wrapper.
 */
using java;

namespace com.garnorex.ellicia.media.reference
{
    public class RefD4DContainer : RefBaseContainer
    {
        public RefD4DContainer(int outValue) : base(outValue) { }

        public RefD4D get(Integer id, sbyte priority)
        {
            return (RefD4D)getRef(id, priority);
        }

        protected override RefBase getNewRef(Integer id, sbyte priority)
        {
            return new RefD4D(id, priority);
        }
    }
}
