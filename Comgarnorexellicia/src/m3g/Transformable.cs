/*
 * Keeps a translation, an orientation quaternion, a scale vector and a free matrix, and combines
 * them into one transform on request. The rotate methods fold a new axis-angle rotation into the
 * quaternion from either side. animate blends the keyframe tracks on translation, scale and
 * orientation by controller weight and writes back only the properties some track touched. Node
 * and the mesh classes call GetCompositeTransform on each ancestor to build transforms across the
 * scene graph.
 */
using com.tordetra.ui.util3d;
using System;

namespace com.garnorex.ellicia.m3g
{
    public class Transformable : D4DObject
    {

        public Transformable()
        {
        }

        public void SetOrientation(float angle, float ax, float ay, float az)
        {
            // Rejects a near-zero axis with a non-zero angle, leaving the orientation unchanged; a
            // near-zero axis with a near-zero angle still goes through.
            if ((Math.Abs(ax) <= EPS) && (Math.Abs(ay) <= EPS) && (Math.Abs(az) <= EPS) && (Math.Abs(angle) >= EPS))
            {
                return; // illegal parameter
            }
            mOrientation = quaternion.FromAxisAngle(new Vector3D(ax, ay, az), angle);
        }

        public void preRotate(float angle, float ax, float ay, float az)
        {
            quaternion rot = quaternion.FromAxisAngle(new Vector3D(ax, ay, az), angle);
            // The new rotation is the left factor of the quaternion product, while postRotate puts
            // it on the right.
            this.mOrientation = rot * this.mOrientation;
        }

        public void postRotate(float angle, float ax, float ay, float az)
        {
            quaternion rot = quaternion.FromAxisAngle(new Vector3D(ax, ay, az), angle);
            this.mOrientation = this.mOrientation * rot;
        }

        public void GetOrientation(ref Vector3D axis, ref float angle)
        {
            float[] ret = new float[] { 0, 0, 0, 0 };
            // ret receives axis x, y, z and then the angle.
            mOrientation.ToAxisAngle(ref ret);
            axis = new Vector3D(ret[0], ret[1], ret[2]);
            angle = ret[3];
        }

        public Vector3D scale
        {
            set { mScale = value; }
            get { return mScale; }
        }

        public Vector3D translation
        {
            set { mTranslation = value; }
            get { return mTranslation; }
        }

        public Transform Transform
        {
            set { mMatrix = value; }
            get { return mMatrix; }
        }

        public quaternion Orientation
        {
            set { mOrientation = value; }
            get { return mOrientation; }
        }

        /// <summary>
        /// Scratch buffer shared by all instances; each GetCompositeTransform call overwrites it.
        /// </summary>
        static float[] axis = new float[4];
        public void GetCompositeTransform(ref Transform mat)
        {
            // Builds the matrix by calls in the order translate, rotate, scale, then the free
            // matrix, starting from identity so any earlier contents of mat are discarded.
            mat.setIdentity();
            mat.translate(mTranslation);
            this.mOrientation.ToAxisAngle(ref axis);
            // The fourth value is converted from degrees to radians: 90 becomes about 1.5708.
            mat.rotateMap(axis[0], axis[1], axis[2], (axis[3] * 3.1415926f) / 180.0f);
            mat.scale(this.mScale.getX(), this.mScale.getY(), this.mScale.getZ());
            mat.multiply(this.mMatrix);
        }

        public override int animate(int time)
        {

            Vector3D _translate = new Vector3D(0, 0, 0);
            Vector3D _scale = new Vector3D(0, 0, 0);
            // Starts at the zero quaternion so the weighted sum begins empty, then it is
            // normalized once after all tracks are added.
            quaternion _orientation = new quaternion(0, 0, 0, 0);

            bool translate_update = false;
            bool orientation_update = false;
            bool scale_update = false;

            // Tracks without a controller or sequence are skipped.
            int track_size = mAnimationTrack.Count;

            for (int i = 0; i < track_size; i++)
            {

                AnimationController controller = mAnimationTrack[i].Controller;
                float weight = (controller != null) ? controller.GetWeight() : 0;
                KeyframeSequence sequence = mAnimationTrack[i].Sequence;

                // sequence が拡張したので修正
                if ((controller != null) && (sequence != null))
                {

                    AnimationTrack.Field target = mAnimationTrack[i].GetTargetProperty();
                    KeyframeSequence.Field type = sequence.GetInterpolationType();

                    float[] value = new float[4];
                    quaternion _calc_orientation = new quaternion(0, 0, 0, 0);

                    switch (target)
                    {

                        case AnimationTrack.Field.ORIENTATION:

                            sequence.GetFrame(time, ref value);
                            _calc_orientation = new quaternion(value[0], value[1], value[2], value[3]);
                            _calc_orientation = _calc_orientation * weight;
                            _orientation = _orientation + _calc_orientation;
                            // Only a non-zero weight marks orientation as changed, so zero-weight
                            // orientation tracks leave it alone.
                            if (weight != 0)
                                orientation_update = true;

                            break;

                        case AnimationTrack.Field.SCALE:

                            // A one-component scale sequence scales all three axes equally: value
                            // 2 at weight 0.5 adds 1 to x, y and z.
                            if (sequence.GetComponentCount() == 1)
                            {

                                sequence.GetFrame(time, ref value);
                                // Each scale or translation track is added to the ones before it
                                // with its weight.
                                _scale.@set(_scale.getX() + value[0] * weight, _scale.getY() + value[0] * weight, _scale.getZ() + value[0] * weight);

                            }
                            else
                            {
                                sequence.GetFrame(time, ref value);
                                _scale.@set(_scale.getX() + value[0] * weight, _scale.getY() + value[1] * weight, _scale.getZ() + value[2] * weight);
                            }

                            scale_update = true;

                            break;

                        case AnimationTrack.Field.TRANSLATION:

                            sequence.GetFrame(time, ref value);
                            // Example: two translation tracks of weight 0.5 with x values 2 and 4
                            // give x = 3.
                            _translate.@set(_translate.getX() + value[0] * weight, _translate.getY() + value[1] * weight, _translate.getZ() + value[2] * weight);
                            translate_update = true;

                            break;
                    }
                }
            }

            if (translate_update)
            {

                translation = _translate;
            }

            if (scale_update)
            {

                scale = _scale;
            }

            if (orientation_update)
            {
                // Normalizing restores unit length, since a weighted sum of unit quaternions is
                // usually shorter or longer than 1.
                _orientation.Normalize();
                Orientation = _orientation;
            }
            return 0;
        }

        // Attributes
        private Vector3D mScale = new Vector3D(1.0f, 1.0f, 1.0f);
        private Vector3D mTranslation = new Vector3D(0.0f, 0.0f, 0.0f);
        /// <summary>
        /// Identity orientation; scale defaults to 1 and translation to 0.
        /// </summary>
        private quaternion mOrientation = new quaternion(0.0f, 0.0f, 0.0f, 1.0f);
        private Transform mMatrix = new Transform();
    }
}
