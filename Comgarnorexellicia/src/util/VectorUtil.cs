/*
 * Vector helpers on Vector3D: subtraction in allocating and in-place forms, scaling, lengths, a
 * heading angle on the x-z plane and a rotation about the y axis. The 2D methods use x and z and
 * ignore y. The public vector3D is a shared scratch vector: get3DLength(v1, v2) replaces it with a
 * new vector and get2DDegree(v1, v2) writes into it, so both overwrite whatever a caller left
 * there.
 */
namespace com.garnorex.ellicia.util {
    using com.tordetra.ui.util3d;

    public abstract class VectorUtil {
        /// <summary>
        /// ベクトル減算用Vector3D
        /// </summary>
        public static Vector3D vector3D = new Vector3D();

        protected VectorUtil() {
        }

        /// <summary>
        /// ベクトル減算
        /// </summary>
        public static Vector3D sub(Vector3D v1, Vector3D v2) {
            // Allocates a new vector for v1 - v2; the other overloads write into v0 instead.
            return new Vector3D(v1.getX() - v2.getX(), v1.getY() - v2.getY(), v1.getZ() - v2.getZ());
        }

        /// <summary>
        /// ベクトル減算
        /// </summary>
        public static void sub(Vector3D v0, Vector3D v1, Vector3D v2) {
            // v0 may be v1 or v2, since each component is read just before that same component is
            // written.
            v0.setX(v1.getX() - v2.getX());
            v0.setY(v1.getY() - v2.getY());
            v0.setZ(v1.getZ() - v2.getZ());
        }

        /// <summary>
        /// ベクトル減算
        /// </summary>
        public static void sub(Vector3D v0, Vector3D v1, float v2x, float v2y, float v2z) {
            v0.set(v1.getX() - v2x, v1.getY() - v2y, v1.getZ() - v2z);
        }

        /// <summary>
        /// ベクトル減算
        /// </summary>
        public static void sub(Vector3D v0, float v1x, float v1y, float v1z, Vector3D v2) {
            v0.set(v1x - v2.getX(), v1y - v2.getY(), v1z - v2.getZ());
        }

        /// <summary>
        /// ベクトル除算（ベクトル / 数値）
        /// </summary>
        public static void div(Vector3D v1, int val) {
            v1.set(v1.getX() / val, v1.getY() / val, v1.getZ() / val);
        }

        /// <summary>
        /// ベクトル乗算（ベクトル * 数値）
        /// </summary>
        public static void multi(Vector3D v1, float val) {
            v1.set(v1.getX() * val, v1.getY() * val, v1.getZ() * val);
        }

        /// <summary>
        /// ２次元ベクトルのスカラー取得
        /// </summary>
        public static float get2DLength(Vector3D v1) {
            // Length on the x-z plane: (3, y, 4) gives 5 for any y.
            return FastMath.Sqrt(v1.getX() * v1.getX() + v1.getZ() * v1.getZ());
        }

        /// <summary>
        /// ３次元ベクトルのスカラー取得
        /// </summary>
        public static float get3DLength(Vector3D v1) {
            return FastMath.Sqrt(v1.getX() * v1.getX() + v1.getY() * v1.getY() + v1.getZ() * v1.getZ());
        }

        /// <summary>
        /// ３次元の内積スカラーを返します
        /// </summary>
        public static float get3DLength(Vector3D v1, float v2x, float v2y, float v2z) {
            // Returns the square root of the dot product of v1 and (v2x, v2y, v2z); passing v1's
            // own components gives its length.
            return FastMath.Sqrt(v1.getX() * v2x +
                                 v1.getY() * v2y +
                                 v1.getZ() * v2z);
        }

        /// <summary>
        /// ２点間の３次元の距離を返します
        /// </summary>
        public static float get3DLength(Vector3D v1, Vector3D v2) {
            // Distance between the points, so (1, 2, 2) and the origin give 3; the difference
            // replaces the shared vector3D.
            vector3D = sub(v1, v2);
            return get3DLength(vector3D);
        }

        /// <summary>
        /// ２次元ベクトルからベクトルが指す方向をy軸なす角度を取得
        /// 分解能は東西南北直行方向のみ(360度)
        /// 主に移動方向の角度取得に使用する 
        /// </summary>
        public static float get2DDegree(float x, float y) {
            float ret;
            // Axis-aligned inputs are answered directly: +x gives 90, -x gives 270, +y gives 0, -y
            // gives 180 and the zero vector gives 0.
            if (x == 0 && y == 0) {
                return 0;
            } else if (y == 0) {
                if (x > 0) {
                    return 90;
                } else {
                    return 270;
                }
            } else if (x == 0) {
                if (y > 0) {
                    return 0;
                } else {
                    return 180;
                }
            } else {
                bool isInvert = false;
                // For negative x, the angle of the mirrored vector is subtracted from 360, and a
                // NaN from Atan2 becomes 0.
                if (x < 0) {
                    x *= -1.0f;
                    isInvert = true;
                }
                ret = FastMath.Atan2(y, x);
                if (float.IsNaN(ret)) {
                    return 0;
                }
                if (isInvert) {
                    ret = 360 - ret;
                }
                return ret;
            }
        }

        /// <summary>
        /// ２次元ベクトルからベクトルが指す方向をy軸なす角度を取得
        /// 分解能は東西南北直行方向のみ(360度)
        /// 主に移動方向の角度取得に使用する 
        /// </summary>
        public static float get2DDegree(Vector3D v1) {
            return get2DDegree(v1.getX(), v1.getZ());
        }

        /// <summary>
        /// ２次元ベクトルからベクトルが指す方向をy軸なす角度を取得
        /// 分解能は東西南北直行方向のみ(360度)
        /// 主に移動方向の角度取得に使用する 
        /// </summary>
        public static float get2DDegree(Vector3D v1, Vector3D v2) {
            // Takes the direction from v1 to v2, normalized in the shared vector, and returns its
            // x-z angle.
            sub(vector3D, v2, v1);
            vector3D.normalize();
            float ret = get2DDegree(vector3D);
            return ret;
        }

        /// <summary>
        ///  Core提供関数overridev2Dベクトルの回転
        ///  とりあえずy軸回転のみ
        /// </summary>
        public static void rotate2D(Vector3D v1, float degree) {
            // The angle is turned into 360 - degree before the rotation, so degree 90 turns (1, 0)
            // in x-z into (0, -1).
            degree = 360 - degree;
            float t = FastMath.cos(degree);
            float s = FastMath.sin(degree);
            float xBuff = v1.getX();
            float zBuff = v1.getZ();
            v1.setX(xBuff * t - zBuff * s);
            v1.setZ(xBuff * s + zBuff * t);
        }
    }
}
