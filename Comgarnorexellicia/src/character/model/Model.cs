namespace com.garnorex.ellicia.character.model {
	
	using Figure = com.tordetra.ui.graphics3d.Figure;
	using Texture = com.tordetra.ui.graphics3d.Texture;
	
	/// <summary>
	/// Base for character models built from a figure and its textures.
	/// </summary>
	public abstract class Model {
		
		protected Figure figure;
		
		protected Texture[] textures;

		public abstract void create(sbyte priority);

		public abstract void dispose();

		public abstract void EffectDispose();

		public abstract bool isCreated();

		public abstract Figure getFigure();

		public abstract int getWeaponId();

		/// <summary>
		/// True when the model wears item; only a player character model wears items.
		/// </summary>
		public virtual bool isItem(com.garnorex.ellicia.item.Item item) {
			return false;
		}
		

		/// <summary>
		/// Without a figure the textures are kept but not applied.
		/// </summary>
		public void setTextures() {
			
			if (figure != null) {
				figure.setTextures(textures);
			}
		}

	}

}
