/*
 * Adapts MultiParts to Model: create keeps forwarding to the parts until all are loaded, then
 * builds the figure from the meshes and collects the textures, and isCreated turns true only once
 * both exist.
 */
namespace com.garnorex.ellicia.character.model {
	
	using Figure = com.tordetra.ui.graphics3d.Figure;
	using Texture = com.tordetra.ui.graphics3d.Texture;
	using RefMbac = com.garnorex.ellicia.media.reference.RefMbac;
	using RefTexture = com.garnorex.ellicia.media.reference.RefTexture;
	using Mbac = com.garnorex.ellicia.mascot.Mbac;
	
	public class MultiPartsModel : Model {
		
		private MultiParts multiParts;

		public MultiPartsModel(Integer[] mbacIds, Integer[] textureIds) {
			multiParts = new MultiParts(mbacIds, textureIds);
		}
		

		public override void create(sbyte priority) {
			if (isCreated()) {
				return;
			}
			
			multiParts.create(priority);
			if (multiParts.isCreated) {
				figure = Mbac.createFigure(RefMbac.getMbacs(multiParts.refMbacs));
				textures = RefTexture.getTextures(multiParts.refTextures);
			}
		}
		

		/// <summary>
		/// Disposes the figure before releasing the parts from their containers; afterwards the
		/// parts field is null, so later calls to create, dispose or EffectDispose would reach a
		/// null field.
		/// </summary>
		public override void dispose() {
			if (figure != null) {
				figure.dispose();
				figure = null;
				Tools_common.SystemGCCollect();
			}
			textures = null;
			multiParts.dispose();
			multiParts = null;
		}
		
		public override void EffectDispose() {
			textures = null;
			multiParts.EffectDispose();
			multiParts = null;
		}
		

		public override int getWeaponId() {
			return 0;
		}
		

		public override bool isCreated() {
			if (figure != null && textures != null) {
				return true;
			}
			return false;
		}
		

		public override Figure getFigure() {
			return figure;
		}
	}

}
