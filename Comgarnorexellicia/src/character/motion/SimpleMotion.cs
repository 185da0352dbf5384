/*
 * Plays one fixed motion: the constructor asks the shared containers for an action table and trace
 * at minimum priority, create raises the priority of whichever is still loading, and dispose
 * returns both ids to their containers.
 */
namespace com.garnorex.ellicia.character.motion {

	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using RefBaseContainer = com.garnorex.ellicia.media.reference.RefBaseContainer;
	
	public class SimpleMotion : Motion {
		
		public SimpleMotion(Integer mfId, Integer tfId) {
			activeActionTable = RefBaseContainer.at.@get(mfId, RefBase.PRIORITY_MIN);
			activeMotionTrace = RefBaseContainer.mt.@get(tfId, RefBase.PRIORITY_MIN);
		}
		

		public override void create(sbyte priority) {
			if (isCreated()) {
				return;
			}
			if (!activeActionTable.isCreated) {
				activeActionTable.setPriority(priority);
			}
			if (!activeMotionTrace.isCreated) {
				activeMotionTrace.setPriority(priority);
			}
		}
		

		public override void dispose() {
			RefBaseContainer.at.Out(activeActionTable.id);
			RefBaseContainer.mt.Out(activeMotionTrace.id);
		}
	}

}
