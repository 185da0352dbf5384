/*
 * Shadow is a singleton that loads the shadow model once, when the class is initialised, and draws
 * it flattened at a given position and scale. reload disposes the current model and replaces the
 * singleton with a freshly loaded one, so callers holding the old instance must call getInstance
 * again.
 */
using com.tordetra.ui.util3d;
using com.garnorex.ellicia.media;
namespace com.garnorex.ellicia.character {
		public class Shadow {
				private static string MODEL_PATH = "d4d/shadow.d4d";
				private com.tordetra.ui.graphics3d.Group group;
				private com.tordetra.ui.util3d.Transform worldTransform;
				private static Shadow shadow = new Shadow();
				public static Shadow getInstance() {
						return shadow;
				}
				private Shadow() {
						worldTransform = new com.tordetra.ui.util3d.Transform();
						LocalResourceManager lrm = LocalResourceManager.getInstance();
						group = (com.tordetra.ui.graphics3d.Group)lrm.loadObject3D(MODEL_PATH);
						group.setPerspectiveCorrectionEnabled(true);
				}
				public void reload() {
						group.dispose();
						Shadow.shadow = new Shadow();
				}
				public void render(com.tordetra.ui.graphics3d.Graphics3D g3d, Vector3D pos, float scale) {
						// A null position is logged and skipped without drawing.
						if(pos == null) {
								Tools.trace("in Shadow:render() pos == null");
								return;
						}
						worldTransform.setIdentity();
						worldTransform.translate(pos);
						// A Y scale of 0 flattens the model onto the ground plane at pos.
						worldTransform.scale(scale, 0, scale);
						g3d.renderObject3D(group, worldTransform);
				}
		}
}
