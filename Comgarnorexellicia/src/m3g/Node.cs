/*
 * Adds scene-graph data to a transformable object: a parent link, rendering and picking switches,
 * a scope value, an alpha factor and an integer index. Transforms between nodes are built by
 * walking mParent links up to the root and multiplying each node's composite transform along the
 * way.
 */
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.m3g
{
    public class Node : Transformable
    {

        protected bool mRenderingEnable;
        protected bool mPickingEnable;
        protected int mScope;
        protected float mAlphaFactor;
        protected Node mParent;

        /// <summary>
        /// Public index; SkinnedMesh matches palette entries by comparing it, so distinct nodes
        /// that must stay apart need distinct values.
        /// </summary>
        public int mIndex;

        // Constructor
        public Node()
        {
            mPickingEnable = true;
            mRenderingEnable = true;
            mAlphaFactor = 1;
            mScope = -1;
            mParent = null;

            mIndex = 0;
        }

        public bool RenderingEnable
        {
            set { mRenderingEnable = value; }
            get { return mRenderingEnable; }
        }

        public bool PickingEnable
        {
            set { mPickingEnable = value; }
            get { return mPickingEnable; }
        }

        public int Scope
        {
            set { mScope = value; }
            get { return mScope; }
        }

        public float AlphaFactor
        {
            set
            {
                // Values outside 0..1 are dropped silently, keeping the previous factor.
                if ((value >= 0) && (value <= 1))
                {
                    mAlphaFactor = value;
                }
            }

            get { return mAlphaFactor; }
        }

        public Node Parent
        {
            set { mParent = value; }
            get { return mParent; }
        }

        /// <summary>
        /// Returns false when this node and target have different roots. Otherwise pre is this
        /// node's composites multiplied from itself up to the root, then inverted, and post is the
        /// same product for target.
        /// </summary>
        private bool GetTransformTo(Node target, Transform trans)
        {

            Node top1 = target;

            while (top1.mParent != null)
            {
                top1 = top1.mParent;
            }

            Node top2 = this;

            while (top2.mParent != null)
            {
                top2 = top2.mParent;
            }

            if (top2 != top1)
            {
                return false;
            }

            Transform pre = new Transform();
            Transform post = new Transform();
            Transform buf = new Transform();

            top2 = this;
            while (top2 != null)
            {
                top2.GetCompositeTransform(ref buf);
                pre.multiply(buf);
                top2 = top2.mParent;
            }

            pre.Invert();

            top1 = target;
            while (top1 != null)
            {
                top1.GetCompositeTransform(ref buf);
                post.multiply(buf);
                top1 = top1.mParent;
            }

            trans = post;
            trans.multiply(pre);

            return true;
        }

        /// <summary>
        /// trans is not reset first: each composite from this node up to the root is multiplied
        /// onto whatever trans already holds, so pass an identity transform to get the plain world
        /// transform.
        /// </summary>
        public void GetWorldTransform(ref Transform trans)
        {
            Transform local = new Transform();

            // ローカル座標に存在している Node の座標を
            // ワールド座標に変換できるようpreMultiplyを用いて順次かける事
            Node _this = this;

            while (_this != null)
            {
                _this.GetCompositeTransform(ref local);
                trans.multiply(local);
                _this = _this.Parent;
            }
        }

        public override int animate(int time)
        {
            base.animate(time);
            return 0;
        }
    }
}
