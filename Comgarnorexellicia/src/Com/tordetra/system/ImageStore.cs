using System.IO;
using Android.Graphics;
using com.tordetra.media;

namespace com.tordetra.system {

    /// <summary>
    /// The phone's picture store: the /ElliciaSS/ folder of external storage, where the game's
    /// screenshots (Tools.SaveBitmap) are saved, as numbered JPEG files.
    /// </summary>
    public class ImageStore {

        private const int JPEG_QUALITY = 80;

        /// <summary>
        /// Saves the image, which must be in use, and returns its entry number; -1 when there is
        /// no decoded image to save.
        /// </summary>
        public static int addEntry(MediaImage image) {
            if (image.getImage() == null || image.getImage().mBitmap == null) {
                return -1;
            }
            string directory = Android.OS.Environment.ExternalStorageDirectory.Path + "/ElliciaSS/";
            if (!Directory.Exists(directory)) {
                Directory.CreateDirectory(directory);
            }
            int entry = 0;
            string fileName;
            do {
                entry++;
                fileName = directory + "ss[" + entry + "].jpg";
            } while (System.IO.File.Exists(fileName));

            using (FileStream file = new FileStream(fileName, FileMode.CreateNew, FileAccess.Write)) {
                image.getImage().mBitmap.Compress(Bitmap.CompressFormat.Jpeg, JPEG_QUALITY, file);
            }
            return entry;
        }
    }
}

/* End of File */
