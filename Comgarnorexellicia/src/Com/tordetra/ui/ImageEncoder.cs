/*
 * Declares encoding constants and an EncodedImage type; getEncoder, encode and getImage always
 * return null, and setAttribute does nothing.
 */
namespace com.tordetra.ui {
    public class ImageEncoder {
        public const int QUALITY = 1;
        public const int ATTR_QUALITY_HIGH = 2;
        
        /******** 以下未対応 ********/
        public static ImageEncoder getEncoder(string enc) { return null; }
        public void setAttribute(int a, int b) {}
        public EncodedImage encode(Canvas c, int x, int y, int w, int h) { return null; }
    }

    public class EncodedImage {
        /******** 以下未対応 ********/
        public com.tordetra.media.MediaImage getImage() { return null; }
    }
}
