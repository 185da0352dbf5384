/*
 * Holds the lighting colors of a surface as packed integers plus a shininess value, and lets
 * keyframe animation drive them. SetColor and GetColor address the four colors through Field.
 * Ambient, emissive and specular lose their top byte on set, while diffuse keeps all 32 bits, its
 * top byte acting as alpha. animate sums each active track's frame value times its controller
 * weight per property, then converts each touched sum to bytes and writes it back, leaving
 * properties without tracks as they were.
 */
namespace com.garnorex.ellicia.m3g
{
    public class Material : D4DObject
    {
        public enum Field
        {
            AMBIENT = 1024,
            DIFFUSE = 2048,
            EMISSIVE = 4096,
            SPECULAR = 8192
        }

        public Material()
        {

            mVertexColorTracking = false;
            // Only the diffuse default has a non-zero top byte, matching how SetColor stores each
            // color.
            mAmbient = 0x333333;
            mDiffuse = 0xFFCCCCCC;
            mEmissive = 0x000000;
            mSpecular = 0x000000;
            mShininess = 0.0f;
        }

        /// <summary>
        /// Unknown target values fall to default and change nothing. Example: SetColor(AMBIENT,
        /// 0x80FF0000) stores 0x00FF0000, while SetColor(DIFFUSE, 0x80FF0000) stores it unchanged.
        /// </summary>
        public void SetColor(Field target, uint ARGB)
        {

            switch (target)
            {

                case Field.AMBIENT:
                    mAmbient = ARGB & 0x00FFFFFF;
                    break;

                case Field.DIFFUSE:
                    mDiffuse = ARGB;
                    break;

                case Field.EMISSIVE:
                    mEmissive = ARGB & 0x00FFFFFF;
                    break;

                case Field.SPECULAR:
                    mSpecular = ARGB & 0x00FFFFFF;
                    break;

                default:
                    break;
            }
        }

        public uint GetColor(Field target)
        {
            switch (target)
            {

                case Field.AMBIENT:
                    return mAmbient;

                case Field.DIFFUSE:
                    return mDiffuse;

                case Field.EMISSIVE:
                    return mEmissive;

                case Field.SPECULAR:
                    return mSpecular;

                // Any value outside the four named fields reads as 0.
                default:
                    return 0;
            }
        }

        public float Shininess
        {
            set { mShininess = value; }
            get { return mShininess; }
        }

        public bool VertexColorTracking
        {
            set { mVertexColorTracking = value; }
            get { return mVertexColorTracking; }
        }

        public override int animate(int time)
        {
            base.animate(time);

            // Per-property accumulators start at zero so several tracks on one property add up,
            // and each update flag records whether any track touched that property.
            float diffuse_a = 0.0f;
            float[] ambient_rgb = new float[3];
            float[] diffuse_rgb = new float[3];
            float[] emissive_rgb = new float[3];
            float[] specular_rgb = new float[3];
            float shininess = 0.0f;

            bool ambient_update = false;
            bool diffuse_a_update = false;
            bool diffuse_rgb_update = false;
            bool emmisive_update = false;
            bool specular_update = false;
            bool shininess_update = false;

            int track_size = mAnimationTrack.Count;

            for (int i = 0; i < track_size; i++)
            {

                AnimationController controller = mAnimationTrack[i].Controller;
                float weight = controller != null ? controller.GetWeight() : 0.0f;
                KeyframeSequence sequence = mAnimationTrack[i].Sequence;

                // Tracks without a controller or sequence, or with weight 0, add nothing and leave
                // the property's update flag unset.
                if (controller != null && sequence != null && weight != 0)
                {

                    AnimationTrack.Field target = mAnimationTrack[i].GetTargetProperty();
                    KeyframeSequence.Field type = sequence.GetInterpolationType();
                    // Four slots cover the widest frame read here; colors use the first three,
                    // alpha and shininess only the first.
                    float[] value = new float[4];

                    switch (target)
                    {
                        case AnimationTrack.Field.AMBIENT_COLOR:

                            sequence.GetFrame(time, ref value);

                            for (int j = 0; j < 3; j++)
                            {
                                ambient_rgb[j] += value[j] * weight;
                            }

                            ambient_update = true;
                            break;

                        case AnimationTrack.Field.DIFFUSE_COLOR:

                            sequence.GetFrame(time, ref value);

                            for (int j = 0; j < 3; j++)
                            {
                                diffuse_rgb[j] += value[j] * weight;
                            }

                            diffuse_rgb_update = true;
                            break;

                        case AnimationTrack.Field.ALPHA:

                            sequence.GetFrame(time, ref value);
                            // Alpha comes from the frame's first component and ends up in the
                            // diffuse top byte, apart from the diffuse RGB tracks.
                            value[0] *= weight;
                            diffuse_a += value[0];
                            diffuse_a_update = true;
                            break;

                        case AnimationTrack.Field.EMISSIVE_COLOR:

                            sequence.GetFrame(time, ref value);

                            for (int j = 0; j < 3; j++)
                            {
                                emissive_rgb[j] += value[j] * weight;
                            }

                            emmisive_update = true;
                            break;

                        case AnimationTrack.Field.SPECULAR_COLOR:

                            sequence.GetFrame(time, ref value);

                            for (int j = 0; j < 3; j++)
                            {
                                specular_rgb[j] += value[j] * weight;
                            }

                            specular_update = true;
                            break;

                        case AnimationTrack.Field.SHININESS:

                            sequence.GetFrame(time, ref value);
                            shininess += value[0] * weight;
                            shininess_update = true;
                            break;
                    }
                }
            }

            if (ambient_update)
            {

                // Each channel goes through clamp with bounds 0 and 1, is multiplied by 255, then
                // truncated to a byte. Two ambient tracks of weight 0.5 with red 1.0 and 0.0 sum
                // to 0.5, giving 127.
                byte buffer_0 = (byte)(clamp(0.0f, 1.0f, ambient_rgb[0]) * 255);
                byte buffer_1 = (byte)(clamp(0.0f, 1.0f, ambient_rgb[1]) * 255);
                byte buffer_2 = (byte)(clamp(0.0f, 1.0f, ambient_rgb[2]) * 255);
                // The ambient result carries 0 in its top byte.
                mAmbient = (uint)buffer_0 << 16 | (uint)buffer_1 << 8 | buffer_2;
            }

            if (diffuse_rgb_update)
            {

                byte buffer_0 = (byte)(clamp(0.0f, 1.0f, diffuse_rgb[0]) * 255);
                byte buffer_1 = (byte)(clamp(0.0f, 1.0f, diffuse_rgb[1]) * 255);
                byte buffer_2 = (byte)(clamp(0.0f, 1.0f, diffuse_rgb[2]) * 255);
                // Keeps the current diffuse top byte so RGB and alpha tracks update independently;
                // since each touches different bytes, their order here does not matter.
                mDiffuse = ((mDiffuse & 0xFF000000) | (((uint)buffer_0) << 16) | (((uint)buffer_1) << 8) | buffer_2);
            }

            if (diffuse_a_update)
            {

                byte buffer_0 = (byte)(clamp(0.0f, 1.0f, diffuse_a) * 255);
                mDiffuse = ((mDiffuse & 0x00FFFFFF) | ((uint)buffer_0 << 24));
            }

            if (emmisive_update)
            {

                byte buffer_0 = (byte)(clamp(0.0f, 1.0f, emissive_rgb[0]) * 255);
                byte buffer_1 = (byte)(clamp(0.0f, 1.0f, emissive_rgb[1]) * 255);
                byte buffer_2 = (byte)(clamp(0.0f, 1.0f, emissive_rgb[2]) * 255);
                // Emissive and specular results are written with 0xFF in the top byte.
                mEmissive = (uint)(0xFF000000 | buffer_0 << 16 | buffer_1 << 8 | buffer_2);
            }

            if (specular_update)
            {

                byte buffer_0 = (byte)(clamp(0.0f, 1.0f, specular_rgb[0]) * 255);
                byte buffer_1 = (byte)(clamp(0.0f, 1.0f, specular_rgb[1]) * 255);
                byte buffer_2 = (byte)(clamp(0.0f, 1.0f, specular_rgb[2]) * 255);
                mSpecular = (uint)(0xFF000000 | buffer_0 << 16 | buffer_1 << 8 | buffer_2);
            }

            if (shininess_update)
            {

                // Shininess is bounded to 0..128 instead of 0..1.
                mShininess = (clamp(0.0f, 128.0f, shininess));
            }

            return 0;
        }

        private bool mVertexColorTracking;
        /// <summary>
        /// The four colors are public fields, so writes from outside skip the masking done in
        /// SetColor.
        /// </summary>
        public uint mAmbient;
        public uint mDiffuse;
        public uint mEmissive;
        public uint mSpecular;
        private float mShininess;
    }
}
