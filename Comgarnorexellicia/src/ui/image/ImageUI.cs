/*
 * Base for UI images that are built only when first used and can be released and rebuilt later. A
 * subclass supplies create; getWidth, getHeight and the draw methods each build the image on the
 * first call and cache it in img, and dispose drops it so that the next call builds it again. init
 * fills the static fields with the shared instances that other UI code draws from, such as HpSp's
 * gauges and panel corner and LoadIcon's frames. init must run before any of them is used, because
 * every field is null until then.
 */
namespace com.garnorex.ellicia.ui.image
{
    public abstract class ImageUI
    {
        public static void init()
        {
            ImagePanel.createLine();
            // ImageSinglePalette constructors only record the file name and transparency flag, so
            // no pixels are read here; a true second argument makes palette index 0 transparent,
            // which is used for the pressed icon variants and overlay pieces but not for the base
            // icons or the background.
            ImageUI.back = new ImageSinglePalette("back.bmp", false);
            ImageUI.equipIconHead = new ImageSinglePalette("icon_equ_01.bmp", false);
            ImageUI.equipIconBody = new ImageSinglePalette("icon_equ_02.bmp", false);
            ImageUI.equipIconLegs = new ImageSinglePalette("icon_equ_03.bmp", false);
            ImageUI.equipIconRightHand = new ImageSinglePalette("icon_equ_04.bmp", false);
            ImageUI.equipIconLeftHand = new ImageSinglePalette("icon_equ_05.bmp", false);
            ImageUI.equipIconAccessory = new ImageSinglePalette("icon_equ_06.bmp", false);
            ImageUI.equipIconDecoration = new ImageSinglePalette("icon_equ_07.bmp", false);
            ImageUI.equipIconTreasure = new ImageSinglePalette("icon_equ_08.bmp", false);
            ImageUI.equipIconHeadPush = new ImageSinglePalette("icon_equ_01s.bmp", true);
            ImageUI.equipIconBodyPush = new ImageSinglePalette("icon_equ_02s.bmp", true);
            ImageUI.equipIconLegsPush = new ImageSinglePalette("icon_equ_03s.bmp", true);
            ImageUI.equipIconRightHandPush = new ImageSinglePalette("icon_equ_04s.bmp", true);
            ImageUI.equipIconLeftHandPush = new ImageSinglePalette("icon_equ_05s.bmp", true);
            ImageUI.equipIconAccessoryPush = new ImageSinglePalette("icon_equ_06s.bmp", true);
            ImageUI.equipIconDecorationPush = new ImageSinglePalette("icon_equ_07s.bmp", true);
            ImageUI.equipIconTreasurePush = new ImageSinglePalette("icon_equ_08s.bmp", true);
            // Corner, side and centre tiles used by ImageParchment.drawParchment, which reuses the
            // corner and side for every edge by flipping.
            ImageUI.parchmentCorner = new ImageSingle("yo_corner.bmp");
            ImageUI.parchmentSide = new ImageSingle("yo_line.bmp");
            ImageUI.parchmentCenter = new ImageSinglePalette("yohishi.bmp", false);
            ImageUI.parchmentDesign = new ImageSinglePalette("yo_line_03.bmp", true);
            ImageUI.panelCornerOriginal = new ImageSingle("frame_corner3.bmp");
            // panelCornerS is the corner image HpSp passes to ImagePanel.create for its
            // background.
            ImageUI.panelCornerS = new ImageSingle("frame_corner.bmp");
            ImageUI.panelCornerM = new ImageSingle("frame_corner4.bmp");
            ImageUI.panelCornerL = new ImageSingle("frame_corner2.bmp");
            ImageUI.panelSide = new ImageSingle("frame_side.bmp");
            ImageUI.panelLines = new ImageUI[]
            {
                new ImageSingle("frame_1.bmp"),
                new ImageSingle("frame_2.bmp")
            };
            ImageUI.quillPens = new ImageUI[]
            {
                new ImageSinglePalette("hane_01.bmp", true),
                new ImageSinglePalette("hane_02.bmp", true),
                new ImageSinglePalette("hane_03.bmp", true)
            };
            ImageUI.minimapFrame = new ImageSinglePalette("map_frame.bmp", true);
            ImageUI.minimapCursors = new ImageUI[]
            {
                new ImageSingle("map_guide_01.bmp"),
                new ImageSingle("map_guide_02.bmp")
            };
            ImageUI.minimapIcon01 = new ImageSinglePalette("icon_map_01.bmp", true);
            ImageUI.minimapIcon02 = new ImageSinglePalette("icon_map_02.bmp", true);
            // Two frames that LoadIcon hands to its AnimationImages and cycles while the player is
            // loading.
            ImageUI.loadIcons = new ImageUI[]
            {
                new ImageSingle("chararoad01.bmp"),
                new ImageSingle("chararoad02.bmp")
            };
            ImageUI.gaugeFrame = new ImageSinglePalette("gauge_frame.bmp", true);
            // The gauges are ImageSingle because HpSp draws them through drawScaled, which
            // ImageSinglePalette overrides to do nothing.
            ImageUI.gaugeHp = new ImageSingle("gauge_hp.bmp");
            ImageUI.gaugeSp = new ImageSingle("gauge_sp.bmp");
            ImageUI.fishingBait = new ImageSinglePalette("fishing_bait.bmp", true);
        }

        /// <summary>
        /// Calling this alone loads the image, so measuring an image costs the same as its first
        /// draw.
        /// </summary>
        public int getWidth()
        {
            if (this.img == null)
            {
                this.img = this.create();
            }
            return this.img.getWidth();
        }

        public int getHeight()
        {
            if (this.img == null)
            {
                this.img = this.create();
            }
            return this.img.getHeight();
        }

        public void draw(tordetra.ui.Graphics g, int x, int y)
        {
            if (this.img == null)
            {
                this.img = this.create();
            }
            g.drawImage(this.img, x, y);
        }

        /// <summary>
        /// Copies a width x height region starting at sx,sy in the source to dx,dy without scaling;
        /// HpSp uses it to draw the gauge frame in two pieces.
        /// </summary>
        public void draw(tordetra.ui.Graphics g, int dx, int dy, int sx, int sy, int width, int height)
        {
            if (this.img == null)
            {
                this.img = this.create();
            }
            g.drawImage(this.img, dx, dy, sx, sy, width, height);
        }

        /// <summary>
        /// Virtual so that a subclass can replace scaled drawing; ImageSinglePalette turns it into
        /// a no-op.
        /// </summary>
        public virtual void drawScaled(tordetra.ui.Graphics g, int dx, int dy, int width, int height, int sx, int sy, int swidth, int sheight)
        {
            if (this.img == null)
            {
                this.img = this.create();
            }
            g.drawScaledImage(this.img, dx, dy, width, height, sx, sy, swidth, sheight);
        }

        /// <summary>
        /// Only an image that is held is released, and the GC collect runs only then; the object
        /// stays usable, because the next draw or size query rebuilds the image through create.
        /// </summary>
        public void dispose()
        {
            if (this.img != null)
            {
                this.img.dispose();
                this.img = null;
                
                Tools_common.SystemGCCollect();
            }
        }
        
        public static ImageUI back;
        public static ImageUI equipIconHead;
        public static ImageUI equipIconBody;
        public static ImageUI equipIconLegs;
        public static ImageUI equipIconRightHand;
        public static ImageUI equipIconLeftHand;
        public static ImageUI equipIconAccessory;
        public static ImageUI equipIconDecoration;
        public static ImageUI equipIconTreasure;
        public static ImageUI equipIconHeadPush;
        public static ImageUI equipIconBodyPush;
        public static ImageUI equipIconLegsPush;
        public static ImageUI equipIconRightHandPush;
        public static ImageUI equipIconLeftHandPush;
        public static ImageUI equipIconAccessoryPush;
        public static ImageUI equipIconDecorationPush;
        public static ImageUI equipIconTreasurePush;
        public static ImageUI parchmentCorner;
        public static ImageUI parchmentSide;
        public static ImageUI parchmentCenter;
        public static ImageUI parchmentDesign;
        /// <summary>
        /// Alias of the parchment tile size, 24 px.
        /// </summary>
        public const int PANEL_SIZE = ImageParchment.PANELSIZE;
        public static ImageUI panelCornerOriginal;
        public static ImageUI panelCornerS;
        public static ImageUI panelCornerM;
        public static ImageUI panelCornerL;
        public static ImageUI panelSide;
        public static ImageUI[] panelLines;
        public static ImageUI[] quillPens;
        public static ImageUI minimapFrame;
        public static ImageUI[] minimapCursors;
        public static ImageUI minimapIcon01;
        public static ImageUI minimapIcon02;
        public static ImageUI[] loadIcons;
        public static ImageUI gaugeFrame;
        public static ImageUI gaugeHp;
        public static ImageUI gaugeSp;
        public static ImageUI fishingBait;
        
        /// <summary>
        /// Cached image; null until first use and again after dispose.
        /// </summary>
        private tordetra.ui.Image img;
        
        /// <summary>
        /// Builds the image whenever the cache is empty, so it can run more than once over an
        /// object's life if dispose is called between uses.
        /// </summary>
        protected abstract tordetra.ui.Image create();
    }
}
