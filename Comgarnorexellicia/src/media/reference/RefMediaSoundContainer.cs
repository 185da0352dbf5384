/*
 * Container for RefMediaSound entries. get fetches or creates by id in the main table only, and
 * getNewRef makes an empty wrapper for a missing id.
 */
using java;

namespace com.garnorex.ellicia.media.reference
{
    public class RefMediaSoundContainer : RefBaseContainer
    {
        public RefMediaSoundContainer(int outValue) : base(outValue) { }

        public RefMediaSound get(Integer id, sbyte priority)
        {
            return (RefMediaSound)getRef(id, priority);
        }

        protected override RefBase getNewRef(Integer id, sbyte priority)
        {
            return new RefMediaSound(id, priority);
        }
    }
}
