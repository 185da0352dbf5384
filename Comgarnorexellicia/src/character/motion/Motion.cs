/*
 * Base for a character's motion: it pairs a referenced action table with a motion trace and tracks
 * which action is playing and at what frame. Subclasses load and free both references through
 * create and dispose. set hands the same references to an Action, and setMotion applies the
 * current action and frame to a Figure.
 */
using com.tordetra.ui.graphics3d;
using com.garnorex.ellicia.character.action;
using com.garnorex.ellicia.media.reference;
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.character.motion
{
	public abstract class Motion
	{
		public static float MTRA_ANIMATION_RATE = 10f;

		protected RefAT activeActionTable;
		protected RefMT activeMotionTrace;
		private int activeActionIndex;
		public float frame;

		protected Motion()
		{
			frame = 0f;
		}

		public abstract void create(sbyte priority);

		public abstract void dispose();

		/// <summary>
		/// Both references must be loaded; if either is not, the motion counts as not created.
		/// </summary>
		public bool isCreated()
		{
			if (!activeActionTable.isCreated)
			{
				return false;
			}
			if (!activeMotionTrace.isCreated)
			{
				return false;
			}
			return true;
		}

		public bool isCreatedAT()
		{
			return activeActionTable.isCreated;
		}

		public bool isDataMT()
		{
			return activeMotionTrace.motionTrace != null;
		}

		public void set(Action action)
		{
			action.activeActionTable = activeActionTable;
			action.activeMotionTrace = activeMotionTrace;
		}

		/// <summary>
		/// The frame is reset only when the index actually changes, so setting the same action
		/// again keeps the animation running instead of restarting it.
		/// </summary>
		public void setActiveActionIndex(int index)
		{
			if (activeActionIndex != index)
			{
				activeActionIndex = index;
				frame = 0f;
			}
		}

		public float getActiveMaxFrame()
		{
			return activeActionTable.actionTable.getMaxFrame(activeActionIndex);
		}

		public void setMotion(Figure figure)
		{
			figure.setAction(activeActionTable.actionTable, activeActionIndex);
			figure.setTime(frame);
		}

		/// <summary>
		/// Returns null while no trace data is present, so callers must handle a missing vector.
		/// </summary>
		public Vector3D getPositionVector(int id)
		{
			if (activeMotionTrace.motionTrace != null)
			{
				return activeMotionTrace.motionTrace.getPositionVector(id, activeActionIndex, frame);
			}
			return null;
		}

		public Vector3D getDirectionVector(int id)
		{
			if (activeMotionTrace.motionTrace != null)
			{
				return activeMotionTrace.motionTrace.getDirectionVector(id, frame);
			}
			return null;
		}
	}
}
