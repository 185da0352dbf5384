/*
 * Applies a 4x4 transform to a point in place, reading the matrix column-major with the
 * translation in elements 12 to 14. Elements 3, 7, 11 and 15 are never read, so no perspective
 * divide happens.
 */
namespace com.garnorex.ellicia.util {
    using com.tordetra.ui.util3d;

    public abstract class TransformUtil {
        protected TransformUtil() {
        }

        /// <summary>
        /// transforms specified vector by specified transform.
        /// </summary>
        /// <param name="vec">the vector to be transformed and will store the result</param>
        /// <param name="transform">the transform</param>
        public static void translate(Vector3D vec, Transform transform) {
            float tmpX;
            float tmpY;
            float tmpZ;

            // All three coordinates are read before any is written, because each output uses the
            // original x, y and z; writing X first would corrupt Y and Z.
            float x = vec.getX();
            float y = vec.getY();
            float z = vec.getZ();
            tmpX = x * transform.get(0x0);
            tmpY = y * transform.get(0x4);
            tmpZ = z * transform.get(0x8);
            float t = transform.get(0xc);
            vec.setX(tmpX + tmpY + tmpZ + t);
            tmpX = x * transform.get(0x1);
            tmpY = y * transform.get(0x5);
            tmpZ = z * transform.get(0x9);
            t = transform.get(0xd);
            vec.setY(tmpX + tmpY + tmpZ + t);
            tmpX = x * transform.get(0x2);
            tmpY = y * transform.get(0x6);
            tmpZ = z * transform.get(0xa);
            t = transform.get(0xe);
            vec.setZ(tmpX + tmpY + tmpZ + t);
        }
    }
}
