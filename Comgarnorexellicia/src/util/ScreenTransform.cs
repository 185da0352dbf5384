/*
 * Projects a world-space point to pixel coordinates on the game canvas. create caches half the
 * canvas size, and transScreenCoord raises the point by yDist, moves it into view space with
 * TransformUtil.translate and divides by depth scaled by the tangent of half
 * FieldConfig.LAND_DEGREE. That tangent is cached until isTantReCalc is set again.
 */
namespace com.garnorex.ellicia.util {
    using com.garnorex.ellicia.config;
    using com.tordetra.ui;
    using com.tordetra.ui.util3d;

    public class ScreenTransform {
        private Vector3D screenVector;
        private float tant;
        private int hw;
        private int hh;
        public bool isTantReCalc;

        public ScreenTransform() {
            screenVector = new Vector3D();
            isTantReCalc = true;
        }

        /// <summary>
        /// Createメソッドです。
        /// 
        /// </summary>
        public void create() {
            hw = Ellicia.gameThread.canvas.getWidth() / 2;
            hh = Ellicia.gameThread.canvas.getHeight() / 2;
        }

        /// <summary>
        /// 引数を使って、スクリーン座標を求めます。
        /// 
        /// </summary>
        /// <param name="pos">Vector3D</param>
        /// <param name="viewTransform">Transform</param>
        /// <param name="yDist">プレイヤーの足場から頭の上までの距離</param>
        /// <returns>int[]</returns>
        public int[] transScreenCoord(Vector3D pos, Transform viewTransform, float yDist) {
            int[] ret = new int[2];
            // ☆世界座標をスクリーン座標に変換
            if (isTantReCalc) {
                tant = FastMath.tan(FieldConfig.LAND_DEGREE / 2f);
                isTantReCalc = false;
            }
            screenVector.set(pos);
            screenVector.add(0, yDist, 0);
            TransformUtil.translate(screenVector, viewTransform);
            float x = screenVector.getX() * -1;
            float y = screenVector.getY();
            float z = screenVector.getZ();
            float w = z * tant * hw / hh;
            float h = z * tant;
            // Points with positive view-space z count as behind the camera and give null, so
            // callers must check the result.
            if (z > 0) {
                //カメラより後ろ
                return null;
            }
            ret[0] = hw + (int) (hw * x / w);
            // Depth is negative here, so larger y moves up the screen: z = -10, tant = 1 and y = 5
            // give h = -10 and a row of hh minus hh/2.
            ret[1] = hh + (int) (hh * y / h);
            return ret;
        }
    }
} 
