
/*
 * Container for RefAT entries. get and getEffect fetch or create by id in the main or the effect
 * table, and getNewRef supplies an empty wrapper when an id is missing.
 */
namespace com.garnorex.ellicia.media.reference
{
    public class RefATContainer : RefBaseContainer
    {
        public RefATContainer(int outValue) : base(outValue) { }

        public RefAT get(Integer id, sbyte priority)
        {
            return (RefAT)getRef(id, priority);
        }

        public RefAT getEffect(Integer id, sbyte priority)
        {
            return (RefAT)getEffectRef(id, priority);
        }

        protected override RefBase getNewRef(Integer id, sbyte priority)
        {
            return new RefAT(id, priority);
        }
    }
}
