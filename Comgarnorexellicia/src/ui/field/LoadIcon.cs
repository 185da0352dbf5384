/*
 * Shows a two-frame animated icon at a fixed screen spot while the player character's model
 * reports that it is loading, advancing one frame every iconChangeFrame updates.
 */
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.character.model;

namespace com.garnorex.ellicia.ui.field
{
    public class LoadIcon
    {
        public LoadIcon()
        {
            this.isDraw = false;
            // Field initializers run first, so the countdown starts at 4 and the first frame
            // change comes on the fourth loading update.
            this.iconChangeCount = this.iconChangeFrame;
        }

        public void create()
        {
            this.animaImage = new com.garnorex.ellicia.media.AnimationImages();
            this.animaImage.setImage(com.garnorex.ellicia.ui.image.ImageUI.loadIcons);
        }

        public void dispose()
        {
            // There is no null check here, so create must have run first.
            this.animaImage.dispose();
            this.animaImage = null;
            Tools_common.SystemGCCollect();
        }

        public void control(com.garnorex.ellicia.framework.scene.FieldScene fs)
        {
            // The model must be a PCModel, or the cast throws; the countdown keeps its value while
            // not loading, so the next loading period resumes mid-count.
            this.isDraw = ((PCModel)fs.pc.model).isLoading();
            if (this.isDraw)
            {
                this.iconChangeCount--;
                if (this.iconChangeCount <= 0)
                {
                    this.iconChangeCount = this.iconChangeFrame;
                    this.animaImage.nextImage();
                }
            }
        }

        public void draw(com.tordetra.ui.Graphics g)
        {
            if (this.isDraw)
            {
                this.animaImage.drawImage(g, this.iconX, this.iconY);
            }
        }

        private bool isDraw;
        private com.garnorex.ellicia.media.AnimationImages animaImage;
        private int iconChangeCount;
        private int iconChangeFrame = 4;
        private int iconX = 212;
        private int iconY = 292;
    }
}
