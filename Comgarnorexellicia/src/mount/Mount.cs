/*
 * Holds one mount's master data and, while the mount is shown, its model and motion. setView(true)
 * builds them but does not load them, so create must then be called, possibly repeatedly, until
 * both report created. setView(false) disposes them again. getMountPosition gives the mount
 * joint's position scaled by the master scale.
 */
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;
using com.tordetra.ui.util3d;
namespace com.garnorex.ellicia.mount
{
	public class Mount
	{
		public MasterMount master;

		private bool isView;

		public Model model;

		public SimpleMotion motion;

		public bool isCreated;

		private Item usedItemForMount;

		public void setUsedItem(Item item)
		{
			this.usedItemForMount = item;
		}

		public Item getUsedItem()
		{
			return this.usedItemForMount;
		}

		public Mount(int mstId)
		{
			// Mount ids are 1-based: id 1 reads MASTER_MOUNTS[0].
			this.master = MasterData.MASTER_MOUNTS[mstId - 1];
			this.isView = false;
			this.isCreated = false;
		}

		public void create()
		{
			if (this.isCreated)
			{
				return;
			}
			// Model and motion exist only while the mount is visible, so create does nothing while
			// it is hidden.
			if (this.model == null || this.motion == null)
			{
				return;
			}
			this.model.create(RefBase.PRIORITY_MOUNT);
			this.motion.create(RefBase.PRIORITY_MOUNT);
			if (this.model.isCreated() && this.motion.isCreated())
			{
				this.isCreated = true;
			}
		}

		public void dispose()
		{
			this.master = null;
			if (this.model != null)
			{
				this.model.dispose();
			}
			if (this.motion != null)
			{
				this.motion.dispose();
			}
		}

		public void setView(bool isView)
		{
			if (this.isView == isView)
			{
				return;
			}
			this.isView = isView;
			if (this.isView)
			{
				this.model = new SinglePartModel(this.master.mbacId, this.master.textureIds);
				this.motion = new SimpleMotion(this.master.motionId, this.master.traceId);
			}
			else
			{
				this.model.dispose();
				this.model = null;
				this.motion.dispose();
				this.motion = null;
			}
			// Any view change clears isCreated, so newly built parts must be loaded again through
			// create.
			this.isCreated = false;
		}

		public Vector3D getMountPosition()
		{
			if (this.motion == null || this.master == null)
			{
				// Returns null when the mount is hidden or disposed, and also when the motion has
				// no position for the joint.
				return null;
			}
			Vector3D positionVector = this.motion.getPositionVector(this.master.jointId);
			if (positionVector != null)
			{
				VectorUtil.multi(positionVector, this.master.scale);
			}
			return positionVector;
		}
	}
}
