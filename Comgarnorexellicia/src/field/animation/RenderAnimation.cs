/*
 * Lets an animation draw a 3D object under a given transform and be disposed.
 */
using com.tordetra.ui.graphics3d;
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.field.animation
{
    public interface RenderAnimation
    {
        void render(DrawableObject3D drawableObject3D, Transform wt ,Graphics3D g3d);
        void dispose();
    }
}
