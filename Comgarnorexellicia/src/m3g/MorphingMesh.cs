/*
 * Extends the submesh mesh with morph targets: extra vertex buffers plus one blend weight per
 * target, all starting at 0. Weights can be set directly or driven by animation tracks that target
 * MORPH_WEIGHTS. Those tracks sum weighted keyframe values per target and overwrite mWeights only
 * when at least one such track exists. animate also forwards the time to the base mesh and every
 * non-null target buffer.
 */
using System;
using System.Collections.Generic;

namespace com.garnorex.ellicia.m3g
{
    public class MorphingMesh : D4D_Mesh
    {
        // Member variables
        private int mTargetCount;
        private VertexBuffer[] mTargetVertexBuffer;
        /// <summary>
        /// mWeights has exactly mTargetCount entries, index i matching mTargetVertexBuffer[i].
        /// </summary>
        private float[] mWeights;

        // Constructors
        public MorphingMesh(VertexBuffer _base, int targetNum, VertexBuffer[] targets, int submeshNum, IndexBuffer[] submeshes, Appearance[] appearance)
            : base(_base, submeshNum, submeshes, appearance)
        {
            // targets must hold at least targetNum entries; only the first targetNum are copied.
            mTargetCount = targetNum;
            mTargetVertexBuffer = new VertexBuffer[mTargetCount];
            for (int i = 0; i < mTargetCount; i++)
            {
                mTargetVertexBuffer[i] = targets[i];
            }
            mWeights = new float[mTargetCount];

            mType = D4D_OBJTYPE.TYPE_MORPHINGMESH;
        }

        public MorphingMesh(VertexBuffer _base, int targetNum, VertexBuffer[] targets, IndexBuffer[] submesh, Appearance[] appearance)
            : this(_base, targetNum, targets, 1, submesh, appearance)
        {
        }

        // Destructor
        ~MorphingMesh()
        {
            mTargetVertexBuffer = null;
            mWeights = null;
        }

        // Methods
        public VertexBuffer GetMorphTarget(int index)
        {
            if (index >= mTargetCount || index < 0)
            {
                return null;
            }

            return mTargetVertexBuffer[index];
        }

        public int GetMorphTargetCount()
        {
            return mTargetCount;
        }

        public void GetWeights(ref float[] weights)
        {
            // Array.CopyTo throws if weights is shorter than mTargetCount.
            mWeights.CopyTo(weights, 0);
        }

        public void SetWeights(float[] weights)
        {
            // weights may be shorter than mTargetCount, leaving the later weights unchanged, but a
            // longer array makes Array.CopyTo throw.
            weights.CopyTo(mWeights, 0);
        }

        public override int animate(int time)
        {
            base.animate(time);

            for (int i = 0; i < mTargetCount; i++)
            {
                if (mTargetVertexBuffer[i] != null)
                {
                    mTargetVertexBuffer[i].animate(time);
                }
            }

            // Accumulates into a fresh array so a frame's result does not build on the previous
            // frame's weights.
            float[] weights = new float[mTargetCount];
            int num = 0;
            bool update = false;

            for (int i = 0, track_size = mAnimationTrack.Count; i < track_size; i++)
            {

                AnimationController controller = mAnimationTrack[i].Controller;
                float weight = (controller != null) ? controller.GetWeight() : 0f;
                KeyframeSequence sequence = mAnimationTrack[i].Sequence;
                // sequence が拡張したので修正
                if ((controller != null) && (sequence != null))
                {
                    // Unlike Material, tracks with weight 0 are not skipped here; they add 0 to
                    // every slot.
                    AnimationTrack.Field target = mAnimationTrack[i].GetTargetProperty();
                    KeyframeSequence.Field type = sequence.GetInterpolationType();

                    if (target == AnimationTrack.Field.MORPH_WEIGHTS)
                    {
                        // Takes the larger of the target count and the sequence width, so value
                        // holds the whole frame; only the first mTargetCount values are used.
                        num = (mTargetCount > sequence.GetComponentCount()) ? mTargetCount : sequence.GetComponentCount();
                        float[] value = new float[num];
                        sequence.GetFrame(time, ref value);
                        for (uint j = 0; j < mTargetCount; j++)
                        {
                            // Example: two targets and one track of weight 0.5 with frame (1.0,
                            // 0.4) give weights (0.5, 0.2).
                            weights[j] += value[j] * weight;
                        }
                        update = true;
                        value = null;
                    }
                }
            }

            // Without any MORPH_WEIGHTS track, weights set by SetWeights stay in place.
            if (update)
            {
                // The count is in bytes: 3 floats means 12 bytes.
                Buffer.BlockCopy(weights, 0, mWeights, 0, mTargetCount * sizeof(float));
            }

            return 0;
        }
    }
}
