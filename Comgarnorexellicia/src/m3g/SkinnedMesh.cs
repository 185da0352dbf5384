/*
 * Deforms a mesh by bones. Callers first register bone nodes with addTransform, each covering a
 * run of vertices with an integer weight. They then call calcMatrixPalette once, which builds a
 * palette of unique bone nodes with their inverse rest transforms, per-vertex normalized weights
 * and palette indices, and a float copy of the rest positions. Each animate rebuilds every palette
 * matrix as the node's current transform into mesh space times its stored inverse, and sets
 * mUpdate. The skeleton's parent is set to this mesh, which is where the transform walks stop.
 */
using System.Collections.Generic;
using com.garnorex.ellicia.m3g;
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.m3g
{
    public class SkinnedMesh : D4D_Mesh
    {

        public class MatrixPalette
        {
            public Node node;
            /// <summary>
            /// initmatrix is fixed by calcMatrixPalette, while mat is rebuilt on every animate.
            /// </summary>
            public Transform initmatrix;
            public Transform mat;
        };

        public class MatrixPaletteData
        {
            public int weight;
            public int matrixIndex;
        };

        private class Bone
        {
            public Node node;
            public int weight;
            public int firstVertex;
            public int numVertices;
        };

        // Member variables
        private Group mSkeleton;
        /// <summary>
        /// Bones in the order addTransform was called; several may name the same node.
        /// </summary>
        private List<Bone> mBones = new List<Bone>();
        public List<MatrixPalette> mMatrixPalette = new List<MatrixPalette>();
        private int mVertexCount;
        /// <summary>
        /// Largest number of bones on any single vertex; every non-null per-vertex row has this
        /// length.
        /// </summary>
        public int mMatrixIndexCount;
        /// <summary>
        /// Indexed by vertex; a row is null for vertices no bone covers.
        /// </summary>
        public float[][] mWeights;
        public byte[][] mMatrixIndex;
        public bool mUpdate;

        public float[] mBaseVertex;
        public float[] mSkinnedVertex;

        // Constructor
        public SkinnedMesh(VertexBuffer vertices, int submeshNum, IndexBuffer[] submeshes, Appearance[] appearances, Group skeleton)
            : base(vertices, submeshNum, submeshes, appearances)
        {
            mSkeleton = skeleton;
            mVertexCount = 0;
            mWeights = null;
            mMatrixIndex = null;
            mBaseVertex = null;
            mSkinnedVertex = null;
            mUpdate = true;
            // Making the mesh the skeleton's parent lets the walks in calcMatrixPalette and
            // animate stop at this mesh; skeleton must be non-null.
            mSkeleton.Parent = this;
            mType = D4D_OBJTYPE.TYPE_SKINNEDMESH;
        }

        /// <summary>
        /// Same setup as the constructor above, for a single submesh.
        /// </summary>
        public SkinnedMesh(VertexBuffer vertices, IndexBuffer[] submesh, Appearance[] appearance, Group skeleton)
            : base(vertices, 1, submesh, appearance)
        {

            mSkeleton = skeleton;
            mVertexCount = 0;
            mWeights = null;
            mMatrixIndex = null;
            mBaseVertex = null;
            mSkinnedVertex = null;
            mUpdate = true;
            mSkeleton.Parent = this;
            mType = D4D_OBJTYPE.TYPE_SKINNEDMESH;
        }

        // Destructor
        ~SkinnedMesh()
        {
            mBones.Clear();
            mMatrixPalette.Clear();

            for (int i = 0; i < mVertexCount; i++)
            {
                if (mWeights != null)
                {
                    mWeights[i] = null;
                }
                if (mMatrixIndex != null)
                {
                    mMatrixIndex[i] = null;
                }
            }

            mWeights = null;
            mMatrixIndex = null;
            mBaseVertex = null;
            mSkinnedVertex = null;
        }

        // Methods
        public void addTransform(Node bone, int weight, int firstVertex, int numVertices)
        {
            // Only records the bone; nothing is computed until calcMatrixPalette runs, so bones
            // added later need another call to it.
            Bone b = new Bone();
            b.node = bone;
            b.weight = weight;
            b.firstVertex = firstVertex;
            b.numVertices = numVertices;
            mBones.Add(b);
        }

        public void calcMatrixPalette()
        {
            int vertexCount = mVertexBuffer.GetVertexCount();
            mVertexCount = vertexCount;

            mMatrixIndexCount = 0;
            List<List<MatrixPaletteData>> bonePaletteData = new List<List<MatrixPaletteData>>(vertexCount);

            // One influence list per vertex, filled as bones are processed.
            for (int i = 0; i < vertexCount; i++)
            {
                bonePaletteData.Add(new List<MatrixPaletteData>());
            }

            Transform worldInverseMatrix;
            Transform mat = new Transform();

            for (int i = 0; i < mBones.Count; i++)
            {
                // ボーンのワールド逆行列に相当する行列を算出
                // ワールド座標に変換できるよう preMultiply を用いて順次かける事
                worldInverseMatrix = new Transform();
                mat = new Transform();
                Node node = mBones[i].node;

                // Multiplies each ancestor's composite with the product so far, stopping before
                // this mesh; a bone not under this mesh walks to its root.
                while (node != null)
                {
                    node.GetCompositeTransform(ref mat);
                    mat.multiply(worldInverseMatrix);
                    worldInverseMatrix.set(mat);
                    node = node.Parent;

                    if (node == this)
                    {
                        break;
                    }
                }

                // The inverse of the bone's rest transform into mesh space, later multiplied onto
                // the current transform in animate.
                worldInverseMatrix.Invert();

                bool exist = false;
                int paletteIndex = mMatrixPalette.Count;

                for (int j = 0; j < mMatrixPalette.Count; j++)
                {
                    // Matching is by mIndex, not by reference, so the first bone with a given
                    // mIndex fixes the entry's initmatrix.
                    if (mMatrixPalette[j].node.mIndex == mBones[i].node.mIndex)
                    {
                        exist = true;
                        paletteIndex = j;
                        break;
                    }
                }

                if (!exist)
                {
                    MatrixPalette pale = new MatrixPalette();
                    pale.mat = new Transform();
                    pale.node = new Node();
                    pale.node = mBones[i].node;
                    pale.initmatrix = new Transform();
                    pale.initmatrix = worldInverseMatrix;
                    mMatrixPalette.Add(pale);
                }

                for (int j = 0; j < mBones[i].numVertices; j++)
                {
                    MatrixPaletteData data = new MatrixPaletteData();
                    data.weight = mBones[i].weight;
                    // Uses the palette index of this bone, whether it was just added or found
                    // among earlier entries.
                    data.matrixIndex = paletteIndex;
                    // firstVertex + j must be below the vertex count, or the list indexer throws.
                    bonePaletteData[mBones[i].firstVertex + j].Add(data);
                    mMatrixIndexCount = mMatrixIndexCount > bonePaletteData[mBones[i].firstVertex + j].Count ? mMatrixIndexCount : bonePaletteData[mBones[i].firstVertex + j].Count;
                }
            }

            mWeights = new float[vertexCount][];
            mMatrixIndex = new byte[vertexCount][];
            int count = 0;

            for (int i = 0; i < vertexCount; i++)
            {
                count = bonePaletteData[i].Count;

                if (count == 0)
                {
                    mWeights[i] = null;
                    mMatrixIndex[i] = null;
                }
                else
                {
                    // Slots past the vertex's own influence count keep weight 0 and index 0.
                    mWeights[i] = new float[mMatrixIndexCount];
                    mMatrixIndex[i] = new byte[mMatrixIndexCount];

                    for (int j = 0; j < mMatrixIndexCount; j++)
                    {
                        mWeights[i][j] = 0.0f;

                        mMatrixIndex[i][j] = 0;
                    }

                    // Weights are normalized per vertex: bones of weight 2 and 6 on one vertex
                    // give 0.25 and 0.75. If all weights on a vertex are 0, total is 0 and each
                    // weight becomes NaN.
                    float total = 0;

                    for (int j = 0; j < count; j++)
                    {
                        total += bonePaletteData[i][j].weight;
                    }

                    for (int j = 0; j < count; j++)
                    {
                        mMatrixIndex[i][j] = (byte)bonePaletteData[i][j].matrixIndex;
                        mWeights[i][j] = bonePaletteData[i][j].weight / total;
                    }
                }
            }

            float[] scaleBias = new float[4];
            // Positions are read through scaleBias into floats. Both arrays hold vertexCount times
            // the position component count, so 4 vertices with 3 components give 12 floats.
            VertexArray posArray = mVertexBuffer.GetPosition(ref scaleBias);
            mBaseVertex = new float[vertexCount * posArray.GetComponentCount()];
            mSkinnedVertex = new float[vertexCount * posArray.GetComponentCount()];
            posArray.GetVertexFloat(ref mBaseVertex, scaleBias);
        }

        public override int animate(int time)
        {
            base.animate(time);

            if (mSkeleton != null)
            {
                // The skeleton is animated before the palette matrices are rebuilt, so they
                // reflect this frame's bone transforms.
                mSkeleton.animate(time);
            }

            for (int i = 0, mat_size = mMatrixPalette.Count; i < mat_size; i++)
            {

                if (mMatrixPalette[i].node != null)
                {

                    Transform recalc = new Transform();
                    Transform mat = new Transform();
                    recalc = new Transform();
                    Node node = mMatrixPalette[i].node;

                    // Same walk as in calcMatrixPalette, so with no bone motion recalc is the
                    // inverse of initmatrix and their product is identity.
                    while (node != null)
                    {
                        node.GetCompositeTransform(ref mat);
                        mat.multiply(recalc);
                        recalc.set(mat);
                        node = node.Parent;

                        if (node == this)
                        {
                            break;
                        }
                    }

                    recalc.multiply(mMatrixPalette[i].initmatrix);
                    mMatrixPalette[i].mat = recalc;

                    // Set for any entry with a node, whether or not its matrix changed.
                    mUpdate = true;
                }
            }

            return 0;
        }
    }
}
