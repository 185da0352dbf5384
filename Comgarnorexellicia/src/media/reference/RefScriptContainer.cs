/*
 * Container for RefScript entries keyed by string. get goes through the string overload of getRef,
 * and getNewRef ignores the id and passes null.
 */
namespace com.garnorex.ellicia.media.reference
{
    public class RefScriptContainer : RefBaseContainer
    {
        public RefScriptContainer(int outValue) : base(outValue) { }

        public RefScript get(string key, sbyte priority)
        {
            return (RefScript)getRef(key, priority);
        }

        protected override RefBase getNewRef(Integer id, sbyte priority)
        {
            return new RefScript(null, priority);
        }
    }

}
