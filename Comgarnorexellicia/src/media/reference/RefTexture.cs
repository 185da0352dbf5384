/*
 * Wraps one Texture for the reference cache. The Integer-and-priority constructor leaves the
 * texture empty until create decodes bytes into it. The Texture constructor wraps an existing one
 * at minimum priority. dispose releases the texture only once.
 */
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.media.reference
{
    /// <summary>
    /// Reference-counted holder for a Texture.
    /// </summary>
    public class RefTexture : RefBase
    {
        public static int ID_HAIR_COLOR = 1063;

        public Texture texture;

        public RefTexture(Integer id, sbyte priority)
            : base(id, priority)
        {
        }

        public RefTexture(Integer id, Texture tex) :
            base(id, RefBase.PRIORITY_MIN)
        {
            this.texture = tex;
        }

        public override void create(sbyte[] data)
        {
            // If the cast fails, it throws before isCreated is set, so the entry stays uncreated.
            texture = (Texture)Object3D.createInstance(data);
            isCreated = true;
        }

        public override void dispose()
        {
            base.dispose();
            if (texture != null)
            {
                texture.dispose();
                texture = null;
                Tools_common.SystemGCCollect();
            }
        }

        /// <summary>
        /// Copies each holder's texture field, in order, into a new array of the same length. A
        /// holder that is not created yet gives a null slot, and a null holder throws.
        /// </summary>
        public static Texture[] getTextures(RefTexture[] refTextures)
        {
            Texture[] textureList = new Texture[refTextures.Length];
            for (int i = 0; i < refTextures.Length; i++)
            {
                textureList[i] = refTextures[i].texture;
            }
            return textureList;
        }

        /// <summary>
        /// Busy-waits with no timeout or sleep until the texture reports it is finished. The
        /// texture must be non-null.
        /// </summary>
        public void waitCreate()
        {
            while (!texture.isFinish)
            {
            }
        }

    }
}
