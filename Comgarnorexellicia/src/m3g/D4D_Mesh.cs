/*
 * Represents a mesh as one vertex buffer shared by several submeshes, each pairing an index buffer
 * with an appearance at the same array position. The main constructor copies those pairs. While
 * building the mesh, it flags a submesh as translucent when any vertex it indexes has a
 * four-component color whose alpha is below the maximum. isSubmeshTrans reports that flag, which
 * is not recomputed later. animate runs the inherited node animation first, then forwards the time
 * to the vertex buffer and every non-null index buffer and appearance.
 */
namespace com.garnorex.ellicia.m3g
{
    public class D4D_Mesh : Node
    {
        // Member variables
        protected VertexBuffer mVertexBuffer;
        /// <summary>
        /// mIndexBuffers, mAppearances and mSubmeshTrans each have mSubmeshCount entries, and entry
        /// i of each describes the same submesh.
        /// </summary>
        protected IndexBuffer[] mIndexBuffers;
        protected Appearance[] mAppearances;
        protected int mSubmeshCount;
        protected bool[] mSubmeshTrans;

        // Constructor

        public D4D_Mesh() { }

        /// <summary>
        /// vertices must be non-null because its color array is read, and submeshes and appearances
        /// must each hold at least submeshNum entries; only the first submeshNum are copied.
        /// </summary>
        public D4D_Mesh(VertexBuffer vertices, int submeshNum, IndexBuffer[] submeshes, Appearance[] appearances) {

            mVertexBuffer = vertices;
            mSubmeshCount = submeshNum;
            mIndexBuffers = new IndexBuffer[submeshNum];
            mAppearances = new Appearance[submeshNum];

            for (int i = 0; i < submeshNum; i++)
            {
                mIndexBuffers[i] = submeshes[i];
                mAppearances[i] = appearances[i];
            }

            mSubmeshTrans = new bool[submeshNum];

            // 透過成分を含む描画であるかどうかを判定
            VertexArray colors = mVertexBuffer.ColorArray;
            int componentCount = 0;
            int componentType = 1;

            // Without a color array componentCount stays 0, so no submesh is flagged translucent.
            if (colors != null)
            {
                componentCount = colors.GetComponentCount();
                componentType = colors.GetComponentType();
            }

            sbyte[] colors_8 = new sbyte[4] { 0, 0, 0, 1 };
            short[] colors_16 = new short[4] { 0, 0, 0, 1 };
            ushort[] indices_16 = null;

            for (int i = 0; i < submeshNum; i++)
            {
                mSubmeshTrans[i] = false;
                int indexCount = mIndexBuffers[i].GetIndexCount();
                indices_16 = new ushort[indexCount];
                mIndexBuffers[i].GetIndices(ref indices_16);
                int index = 0;

                // テクスチャブレンドも透過成分として扱う
                for (int j = 0; j < indexCount; j++)
                {

                    index = indices_16[j];

                    // Only four-component colors carry alpha, and once a submesh is flagged the
                    // colors of its later vertices are no longer read.
                    if (!mSubmeshTrans[i] && componentCount == 4)
                    {

                        // componentType 1 reads each color into sbyte slots and 2 into short
                        // slots. The mask turns a signed value into its unsigned one, so sbyte -1
                        // gives 255 and counts as opaque, while 127 flags the submesh.
                        if (componentType == 1)
                        {
                            // unsigned型に変換して比較
                            colors.Get(index, 1, ref colors_8);
                            // alpha値
                            if ((colors_8[3] & 0xFF) != 0xFF)
                            {
                                mSubmeshTrans[i] = true;
                            }

                        }
                        else if (componentType == 2)
                        {
                            // unsigned型に変換して比較
                            colors.Get(index, 1, ref colors_16);
                            // alpha値
                            if ((colors_16[3] & 0xFFFF) != 0xFFFF)
                            {
                                mSubmeshTrans[i] = true;
                            }
                        }
                    }
                }
                indices_16 = null;
            }
            mType = D4D_OBJTYPE.TYPE_MESH;
        }

        /// <summary>
        /// Single-submesh form: only the first entry of each array is used.
        /// </summary>
        public D4D_Mesh(VertexBuffer vertices, IndexBuffer[] submesh, Appearance[] appearance)
            : this(vertices, 1, submesh, appearance)
        {
        }

        // Destructor
        ~D4D_Mesh()
        {
            mIndexBuffers = null;
            mAppearances = null;
            mSubmeshTrans = null;
        }

        // Methods
        public void SetAppearance(int index, Appearance appearance)
        {
            // An index outside 0..mSubmeshCount-1 is ignored without error.
            if (index >= mSubmeshCount || index < 0)
            {
                return;
            }

            mAppearances[index] = appearance;
        }

        public Appearance GetAppearance(int index)
        {
            // Out-of-range indices give null instead of throwing.
            if (index >= mSubmeshCount || index < 0)
            {
                return null;
            }

            return mAppearances[index];
        }

        public IndexBuffer GetIndexBuffer(int index)
        {
            if (index >= mSubmeshCount || index < 0)
            {
                return null;
            }

            return mIndexBuffers[index];
        }

        public VertexBuffer GetVertexBuffer()
        {
            return mVertexBuffer;
        }

        public int GetSubmeshCount()
        {
            return mSubmeshCount;
        }

        public bool isSubmeshTrans(int index)
        {
            // No range check here: an index outside the array throws IndexOutOfRangeException.
            return mSubmeshTrans[index];
        }

        public Appearance[] GetAppearance()
        {
            // Returns the internal array itself, so edits through it change the mesh.
            return mAppearances;
        }

        public IndexBuffer[] GetIndexBuffer()
        {
            return mIndexBuffers;
        }

        public override int animate(int time)
        {
            // Runs the inherited Node and Transformable animation before the owned buffers and
            // appearances.
            base.animate(time);

            if (mVertexBuffer != null)
            {
                mVertexBuffer.animate(time);
            }

            for (int i = 0; i < mSubmeshCount; i++)
            {
                if (mIndexBuffers[i] != null)
                {
                    mIndexBuffers[i].animate(time);
                }
                if (mAppearances[i] != null)
                {
                    mAppearances[i].animate(time);
                }
            }
            return 0;
        }
    }
}
