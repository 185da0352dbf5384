/*
 * Tracks the set of mesh and texture references that together make up one multi-part model,
 * requesting each from a shared container at minimum priority when built. Callers poll create,
 * which raises the priority of anything not yet loaded and sets isCreated only once every
 * reference reports ready. dispose hands each id back to its container, while EffectDispose only
 * drops the references.
 */
namespace com.garnorex.ellicia.character.model {
	
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using RefBaseContainer = com.garnorex.ellicia.media.reference.RefBaseContainer;
	using RefMbac = com.garnorex.ellicia.media.reference.RefMbac;
	using RefTexture = com.garnorex.ellicia.media.reference.RefTexture;
	
	public class MultiParts {
		
		public RefMbac[] refMbacs;
		public RefTexture[] refTextures;
		public bool isCreated;
		
		public MultiParts next;

		public MultiParts(Integer[] mbacIds, Integer[] textureIds) {
			refMbacs = new RefMbac[mbacIds.Length];
			for (int i = 0; i < mbacIds.Length; i++) {
				Tools.trace("MultiParts id=" + mbacIds[i]);
				refMbacs[i] = RefBaseContainer.mbac.@get(mbacIds[i], RefBase.PRIORITY_MIN);
			}
			refTextures = new RefTexture[textureIds.Length];
			for (int i = 0; i < textureIds.Length; i++) {
				refTextures[i] = RefBaseContainer.texture.@get(textureIds[i], RefBase.PRIORITY_MIN);
			}
			isCreated = false;
		}

		/// <summary>
		/// Marks the set as created first, then clears the flag for any reference still loading and
		/// raises that reference's priority. Null texture slots are skipped, but mesh slots are not
		/// checked for null.
		/// </summary>
		public void create(sbyte priority) {
			if (isCreated) {
				return;
			}
			isCreated = true;
			for (int i = 0; i < refMbacs.Length; i++) {
				if (!refMbacs[i].isCreated) {
					refMbacs[i].setPriority(priority);
					isCreated = false;
				}
			}
			for (int i = 0; i < refTextures.Length; i++) {
				if (refTextures[i] != null && !refTextures[i].isCreated) {
					refTextures[i].setPriority(priority);
					isCreated = false;
				}
			}
		}
		

		public void dispose() {
			for (int i = 0; i < refMbacs.Length; i++) {
				RefBaseContainer.mbac.Out(refMbacs[i].id);
				refMbacs[i] = null;
			}
			refMbacs = null;
			for (int i = 0; i < refTextures.Length; i++) {
				if (refTextures[i] != null) {
					RefBaseContainer.texture.Out(refTextures[i].id);
					refTextures[i] = null;
				}
			}
			refTextures = null;
		}
		
		public void EffectDispose() {
			for (int i = 0; i < refMbacs.Length; i++) {
				refMbacs[i] = null;
			}
			refMbacs = null;
			for (int i = 0; i < refTextures.Length; i++) {
				if (refTextures[i] != null) {
					refTextures[i] = null;
				}
			}
			refTextures = null;
		}
	}

}
