/*
 * Wraps one sound so the cache can count its uses. create turns raw bytes into a MediaSound and
 * marks the entry created. dispose flags the entry, releases the sound once and runs a collection.
 */
using com.tordetra.media;

namespace com.garnorex.ellicia.media.reference
{
    /// <summary>
    /// Reference-counted holder for a sound.
    /// </summary>
    public class RefMediaSound : RefBase
    {
        public MediaSound mediaSound;

        public RefMediaSound(Integer id, sbyte priority)
            : base(id, priority)
        {

        }

        public RefMediaSound(Integer id, MediaSound ms) :
            base(id, RefBase.PRIORITY_MIN)
        {
            this.mediaSound = ms;
        }

        public override void create(sbyte[] data)
        {
            // The sound is built through MediaManager from the raw bytes.
            mediaSound = MediaManager.getSound(data);
            isCreated = true;
        }

        public override void dispose()
        {
            base.dispose();
            if (mediaSound != null)
            {
                mediaSound.dispose();
                // Clearing the field makes a second dispose skip the sound's dispose and the
                // collection.
                mediaSound = null;
                Tools_common.SystemGCCollect();
            }
        }
    }
}
