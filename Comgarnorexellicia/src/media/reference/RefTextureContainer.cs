/*
 * Container for RefTexture entries in both the main and the effect table. The id overloads fetch
 * or create and take a reference. The string overloads are plain lookups that return null on a
 * miss and change no counts.
 */
namespace com.garnorex.ellicia.media.reference
{
    public class RefTextureContainer : RefBaseContainer
    {
        public RefTextureContainer(int outValue) : base(outValue) { }

        public RefTexture get(Integer id, sbyte priority)
        {
            return (RefTexture)getRef(id, priority);
        }

        public RefTexture get(string key)
        {
            return (RefTexture)getRef(key);
        }

        public RefTexture getEffect(Integer id, sbyte priority)
        {
            return (RefTexture)getEffectRef(id, priority);
        }

        public RefTexture getEffect(string key)
        {
            return (RefTexture)getEffectRef(key);
        }

        protected override RefBase getNewRef(Integer id, sbyte priority)
        {
            return new RefTexture(id, priority);
        }
    }
}
