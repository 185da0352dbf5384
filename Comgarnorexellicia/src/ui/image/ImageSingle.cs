/*
 * Builds a UI image by asking the image manager to create one from the stored path, prefixed with
 * "ui/".
 */
using System;
using com.garnorex.ellicia.media;

namespace com.garnorex.ellicia.ui.image
{
    public class ImageSingle : ImageUI
    {
        private String path;

        public ImageSingle(String path)
        {
            this.path = path;
        }

        override
        protected com.tordetra.ui.Image create()
        {
            // For example, the path "icons/ok.png" is requested as "ui/icons/ok.png".
            return ImageManager.createImage("ui/" + path);
        }
    }
}
