/*
 * Keeps a list of child nodes under one group and passes animation down to them. AddChild and
 * RemoveChild keep each child's Parent in step with the list, so through these calls a node sits
 * in at most one group.
 */
using OpenTK.Platform.Android;

namespace com.garnorex.ellicia.m3g
{
	public class Group : Node
	{
		private System.Collections.Generic.List<Node> mChildlen = new System.Collections.Generic.List<Node> ();

		public Group ()
		{
			mType = D4D_OBJTYPE.TYPE_GROUP;
		}

		~Group ()
		{
			mChildlen.Clear ();
		}

		public void AddChild (Node child)
		{
			// Null, the group itself, world-type nodes and nodes that already have a parent are
			// ignored without error, so a node must be removed from its old group before it can be
			// added here.
			if (child == null || child == this || child.GetType () == D4D_OBJTYPE.TYPE_WORLD) {
				return;
			}
			if (child.Parent != null)
				return;
			if (!mChildlen.Contains (child)) {
				child.Parent = this;
				mChildlen.Add (child);
			}
		}

		public void RemoveChild (Node child)
		{
			if (mChildlen.Contains (child)) {
				child.Parent = null;
				mChildlen.Remove (child);
			}
		}

		public int GetChildCount ()
		{
			return mChildlen.Count;
		}

		public Node GetChild (int index)
		{
			return mChildlen [index];
		}

		public override int animate (int time)
		{
			base.animate (time);
			int count = mChildlen.Count;
			for (int i = 0; i < count; i++) {
				if (mChildlen [i] != null)
					mChildlen [i].animate (time);
			}
			return 0;
		}
	}
}
