/*
 * Parses a binary bone-animation block into per-animation, per-bone transform data and then
 * evaluates that data at a given time. `read` checks an "MT" signature and reads the header. It
 * then calls `read_anim` once per animation, which calls `read_bone` once per bone, so every read
 * consumes the stream in strict order. `affectMotion` later applies one bone's stored matrix or
 * keyframed move, face, roll and scale to a caller's transform. Keyed channels are sampled through
 * `frames_lerp`, which uses the binary search in `frame_indexOf`.
 */
namespace com.garnorex.ellicia.mascot {
    public class Mtra
    {
        public int Bone_num;
        public global::com.tordetra.ui.util3d.Transform[] bones_localMat;
        public short[] bones_parents;
        public int anim_num;
        public float[] anim_frame;
        /// <summary>
        /// Per animation and bone, the code read in `read_bone` that decides which of the arrays
        /// below hold data for that slot.
        /// </summary>
        public byte[,] anim_bone_code;
        public global::com.tordetra.ui.util3d.Transform[,] anim_bone_mat;
        /// <summary>
        /// In these keyed arrays X, Y and Z hold the value and W holds the frame number of the key,
        /// in the order the keys were read.
        /// </summary>
        public global::com.tordetra.ui.util3d.Vector4D[,][] anim_bone_move;
        public global::com.tordetra.ui.util3d.Vector4D[,][] anim_bone_scale;
        public global::com.tordetra.ui.util3d.Vector4D[,][] anim_bone_face;
        public global::com.tordetra.ui.util3d.Vector4D[,][] anim_bone_roll;
        public global::com.tordetra.ui.util3d.Vector3D[] anim_bone_glv_move;
        public global::com.tordetra.ui.util3d.quaternion[] anim_bone_glv_quat;

        public Mtra ()
        {
        }

        /// <summary>
        /// Returns null when the first two values are not the ASCII characters "MT"; otherwise the
        /// stream is left positioned after the whole block.
        /// </summary>
        public static Mtra read (sbyte[] data)
        {
            global::com.garnorex.ellicia.media.Resource res = new global::com.garnorex.ellicia.media.Resource (data);
            byte[] magic = new byte[2];
            for (int index = 0; index < 2; index++) {
                magic[index] = (byte) res.readSignedInt (8);
            }
            string signature = global::System.Text.Encoding.ASCII.GetString (magic);
            if (signature != "MT") {
                return null;
            }
            res.byteSeek += 2;
            int animNum = res.readUnsignedInt (16);
            int boneNum = res.readUnsignedInt (16);
            // Ten header values are read and discarded only to move past them.
            for (int index = 0; index < 10; index++) {
                res.readUnsignedInt (16);
            }

            Mtra mtra = new Mtra ();
            mtra.anim_num = animNum;
            mtra.anim_frame = new float[animNum];
            mtra.anim_bone_mat = new global::com.tordetra.ui.util3d.Transform[animNum, boneNum];
            mtra.anim_bone_code = new byte[animNum, boneNum];
            mtra.anim_bone_move = new global::com.tordetra.ui.util3d.Vector4D[animNum, boneNum][];
            mtra.anim_bone_scale = new global::com.tordetra.ui.util3d.Vector4D[animNum, boneNum][];
            mtra.anim_bone_face = new global::com.tordetra.ui.util3d.Vector4D[animNum, boneNum][];
            mtra.anim_bone_roll = new global::com.tordetra.ui.util3d.Vector4D[animNum, boneNum][];
            mtra.Bone_num = boneNum;
            mtra.bones_parents = new short[boneNum];
            mtra.bones_localMat = new global::com.tordetra.ui.util3d.Transform[boneNum];
            // Every bone starts with parent -1, and nothing in this parser assigns another parent.
            for (int bone = 0; bone < boneNum; bone++) {
                mtra.bones_parents[bone] = -1;
            }
            // Animations must be read in stream order because each one's length depends on the
            // codes and key counts inside it.
            for (int anim = 0; anim < animNum; anim++) {
                read_anim (ref mtra, anim, res, boneNum);
            }
            // Moves past 20 further bytes after the last animation without reading them.
            res.byteSeek += 20;
            return mtra;
        }

        private static void read_anim (ref Mtra mtra, int anim, global::com.garnorex.ellicia.media.Resource res, int bone_num)
        {
            int frameCount = res.readUnsignedInt (16);
            // The frame count is stored as a float and is returned later by `GetMaxFrame`.
            mtra.anim_frame[anim] = frameCount;
            for (int bone = 0; bone < bone_num; bone++) {
                read_bone (ref mtra, anim, bone, res);
            }
            // After the bones, eight values (one plus seven) are read and discarded to reach the
            // next animation.
            res.readUnsignedInt (8);
            for (int index = 0; index < 7; index++) {
                res.readUnsignedInt (8);
            }
        }

        /// <summary>
        /// How much is read depends on the code: 1 reads nothing more, 0 reads a 3x4 matrix, and
        /// any code above 6 returns at once. Codes 2 to 6 read a face list plus some of the move,
        /// scale and roll lists. Slots that are not read stay null, and `affectMotion` skips them.
        /// </summary>
        public static void read_bone (ref Mtra mtra, int anim, int bone, global::com.garnorex.ellicia.media.Resource res)
        {
            byte code = (byte) res.readSignedInt (8);
            mtra.anim_bone_code[anim, bone] = code;
            if (code == 1) {
                return;
            }
            if (code == 0) {
                float[] matrix = new float[16];
                for (int row = 0; row < 3; row++) {
                    for (int column = 0; column < 3; column++) {
                        // The rotation part is fixed point with 4096 as 1.0, so a raw 2048 becomes
                        // 0.5, while the fourth column (translation) is kept unscaled.
                        matrix[row * 4 + column] = res.readSignedInt (16) / 4096f;
                    }
                    matrix[row * 4 + 3] = res.readSignedInt (16);
                }
                // Sets the bottom row to 0,0,0,1 so the array forms a full affine 4x4 matrix
                // before it is transposed into the Transform's layout.
                matrix[12] = matrix[13] = matrix[14] = 0f;
                matrix[15] = 1f;
                global::com.tordetra.ui.util3d.Transform transform = new global::com.tordetra.ui.util3d.Transform ();
                transform.ToMatrix (matrix);
                transform.Transpose ();
                mtra.anim_bone_mat[anim, bone] = transform;
                return;
            }
            if (code > 6) {
                return;
            }

            // Codes 2 and 6 read a keyed move list, and code 3 reads a single constant move stored
            // as one key at frame 0.
            if (code == 2 || code == 6) {
                int count = res.readUnsignedInt (16);
                mtra.anim_bone_move[anim, bone] = new global::com.tordetra.ui.util3d.Vector4D[count];
                for (int index = 0; index < count; index++) {
                    int frame = res.readUnsignedInt (16);
                    float x = res.readSignedInt (16);
                    float y = res.readSignedInt (16);
                    float z = res.readSignedInt (16);
                    mtra.anim_bone_move[anim, bone][index] = new global::com.tordetra.ui.util3d.Vector4D (x, y, z, frame);
                }
            } else if (code == 3) {
                float x = res.readSignedInt (16);
                float y = res.readSignedInt (16);
                float z = res.readSignedInt (16);
                mtra.anim_bone_move[anim, bone] = new global::com.tordetra.ui.util3d.Vector4D[1];
                mtra.anim_bone_move[anim, bone][0] = new global::com.tordetra.ui.util3d.Vector4D (x, y, z, 0f);
            }

            // Only code 2 has a scale list, which uses the same 4096 = 1.0 scaling.
            if (code == 2) {
                int count = res.readUnsignedInt (16);
                mtra.anim_bone_scale[anim, bone] = new global::com.tordetra.ui.util3d.Vector4D[count];
                for (int index = 0; index < count; index++) {
                    int frame = res.readUnsignedInt (16);
                    float x = res.readSignedInt (16);
                    float y = res.readSignedInt (16);
                    float z = res.readSignedInt (16);
                    float unit = 4096f;
                    mtra.anim_bone_scale[anim, bone][index] = new global::com.tordetra.ui.util3d.Vector4D (x / unit, y / unit, z / unit, frame);
                }
            }

            // Every code from 2 to 6 reads a face-direction list, and code 5 reads nothing else.
            int faceCount = res.readUnsignedInt (16);
            mtra.anim_bone_face[anim, bone] = new global::com.tordetra.ui.util3d.Vector4D[faceCount];
            for (int index = 0; index < faceCount; index++) {
                int frame = res.readUnsignedInt (16);
                float x = res.readSignedInt (16);
                float y = res.readSignedInt (16);
                float z = res.readSignedInt (16);
                float unit = 4096f;
                mtra.anim_bone_face[anim, bone][index] = new global::com.tordetra.ui.util3d.Vector4D (x / unit, y / unit, z / unit, frame);
            }

            if (code == 2 || code == 4 || code == 6) {
                int rollCount = res.readUnsignedInt (16);
                mtra.anim_bone_roll[anim, bone] = new global::com.tordetra.ui.util3d.Vector4D[rollCount];
                for (int index = 0; index < rollCount; index++) {
                    int frame = res.readUnsignedInt (16);
                    // A raw value of 4096 is a full turn, so 1024 becomes 90 degrees.
                    float angle = res.readSignedInt (16) * 360f / 4096f;
                    mtra.anim_bone_roll[anim, bone][index] = new global::com.tordetra.ui.util3d.Vector4D (0f, 0f, angle, frame);
                }
            } else if (code == 3) {
                // This path uses integer arithmetic, so the result is truncated, e.g. raw 100
                // gives 36000 / 4096 = 8 rather than 8.79.
                int angle = res.readSignedInt (16) * 360 / 4096;
                mtra.anim_bone_roll[anim, bone] = new global::com.tordetra.ui.util3d.Vector4D[1];
                mtra.anim_bone_roll[anim, bone][0] = new global::com.tordetra.ui.util3d.Vector4D (0f, 0f, angle, 0f);
            }
        }

        public float GetMaxFrame (int index)
        {
            // An index outside the animation list is traced and yields 0 instead of throwing.
            if (anim_frame.Length <= index || index < 0) {
                Tools.trace ("GetMaxFrame:Get out of range");
                return 0f;
            }
            return anim_frame[index];
        }

        /// <summary>
        /// Code 0 replaces all channels with the stored matrix. For other codes the transforms are
        /// applied in the order translate, face rotation, roll, then scale.
        /// </summary>
        public void affectMotion (ref global::com.tordetra.ui.util3d.Transform mat, int anim, float time, int bone)
        {
            int code = anim_bone_code[anim, bone];
            if (code == 1) {
                return;
            }
            if (code == 0) {
                mat.multiply (anim_bone_mat[anim, bone]);
                return;
            }
            if (anim_bone_move[anim, bone] != null) {
                global::com.tordetra.ui.util3d.Vector4D move = frames_lerp (anim_bone_move[anim, bone], time);
                mat.translate (move.vector4.X, move.vector4.Y, move.vector4.Z);
            }
            if (anim_bone_face[anim, bone] != null) {
                global::com.tordetra.ui.util3d.Vector4D face = frames_lerp (anim_bone_face[anim, bone], time);
                // The axis (-y, x, 0) is the cross product of +Z with the direction, and acos(z)
                // is the angle between them. This rotates +Z onto the direction, e.g. direction
                // (1,0,0) gives axis (0,1,0) and angle π/2.
                global::com.tordetra.ui.util3d.Vector3D direction = new global::com.tordetra.ui.util3d.Vector3D (face.X, face.Y, face.Z);
                direction.normalize ();
                float axisX = -direction.getY ();
                float axisY = direction.getX ();
                float axisZ = 0f;
                float angle = (float) global::System.Math.Acos ((double) direction.getZ ());
                mat.rotate (axisX, axisY, axisZ, angle);
            }
            if (anim_bone_roll[anim, bone] != null) {
                global::com.tordetra.ui.util3d.Vector4D roll = frames_lerp (anim_bone_roll[anim, bone], time);
                // Roll keys are stored in degrees, so they are converted to radians here to match
                // the radian angle passed above.
                mat.rotate (0f, 0f, 1f, roll.vector4.Z * 3.1415927f / 180f);
            }
            if (anim_bone_scale[anim, bone] != null) {
                global::com.tordetra.ui.util3d.Vector4D scale = frames_lerp (anim_bone_scale[anim, bone], time);
                mat.scale (scale.vector4.X, scale.vector4.Y, scale.vector4.Z);
            }
        }

        /// <summary>
        /// The whole Vector4D is blended, W included. For keys at frames 0 and 10 and time 4, the
        /// position is 0.4 and the result is 0.6 × key0 + 0.4 × key1.
        /// </summary>
        public static global::com.tordetra.ui.util3d.Vector4D frames_lerp (global::com.tordetra.ui.util3d.Vector4D[] data, float time)
        {
            float position = frame_indexOf (data, time);
            int index = (int) position;
            float fraction = position - index;
            global::com.tordetra.ui.util3d.Vector4D from = new global::com.tordetra.ui.util3d.Vector4D (data[index]);
            global::com.tordetra.ui.util3d.Vector4D result;
            // A whole-number position needs no next key, which covers times at or past the last
            // key, where index + 1 would be out of range.
            if (fraction == 0f) {
                result = from;
            } else {
                global::com.tordetra.ui.util3d.Vector4D to = new global::com.tordetra.ui.util3d.Vector4D (data[index + 1]);
                float rest = 1f - fraction;
                result = from * rest + to * fraction;
            }
            return result;
        }

        /// <summary>
        /// Returns a fractional key position: the integer part is the key at or before `time`, and
        /// the fraction is how far `time` lies toward the next key. The array must hold at least
        /// one key with ascending W values.
        /// </summary>
        public static float frame_indexOf (global::com.tordetra.ui.util3d.Vector4D[] data, float time)
        {
            // Times before the first key clamp to that key.
            if (time < data[0].vector4.W) {
                return 0f;
            }
            int low = 0;
            int high = data.Length - 1;
            // A binary search over the intervals [W(middle), W(middle+1)). With keys at frames 0,
            // 10 and 20 and time 15, the first middle is 1 and the result is 1 + 5/10 = 1.5.
            while (low + 1 <= high) {
                // This parses as ((low + high) >> 1) & 32767, so the midpoint is masked to 15
                // bits.
                int middle = low + high >> 1 & 32767;
                float next = data[middle + 1].vector4.W;
                float current = data[middle].vector4.W;
                if (time < current) {
                    high = middle;
                } else if (time >= next) {
                    low = middle + 1;
                } else {
                    return middle + (time - current) / (next - current);
                }
            }
            // Reached when `time` is at or past the last key, or when there is only one key, and
            // clamps to the last index.
            return data.Length - 1f;
        }
    }
}
