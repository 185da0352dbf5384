/*
 * Appearance bundles a 3D object's rendering state: a layer number, polygon mode, compositing
 * mode, material, fog and a texture array. A new one starts at layer 0 with every component null.
 * animate passes the time to the base object first, then to each component that is present.
 */
using com.garnorex.ellicia.m3g;
using OpenTK.Graphics.ES11;
using OpenTK.Graphics;

namespace com.garnorex.ellicia.m3g
{
	/// <summary>
	/// D4d appearance.
	/// </summary>
	public class Appearance : D4DObject
	{
		private int mLayer;
		private PolygonMode mPolygonMode;
		private CompositingMode mCompositinMode;
		private Material mMaterial;
		private Fog mFog;
		
		/// <summary>
		/// Holds up to 16 texture units. SetTexture ignores an index outside 0 to 15.
		/// </summary>
		public Texture2D[] mTexture = new Texture2D[16];
		
		public Appearance( ) {
			mLayer = 0;
			mPolygonMode = null;
			mCompositinMode = null;
			mMaterial = null;
			mFog = null;
			// Marks the object as an appearance in the shared object type field.
			mType = D4D_OBJTYPE.TYPE_APPEARANCE;
		}
		
		public int Layer {
			get {
				return mLayer;
			}
			set {
				mLayer = value;
			}
		}

		public Fog fog {
			get {
				return mFog;
			}
			set {
				mFog = value;
			}
		}
		
		public PolygonMode polygonMode {
			get {
				return mPolygonMode;
			}
			set {
				mPolygonMode = value;
			}
		}
		
		public CompositingMode composingMode {
			get {
				return mCompositinMode;
			}
			set {
				mCompositinMode = value;
			}
		}
		
		public void SetTexture(int index, Texture2D texture) {
			
			if( index < 0 || index >= 16 )
			{ // エラー処理
				return;
			}
			// Storing null empties the slot, and animate then skips it.
			mTexture[index] = texture;
		}

		public Material material {
			get {
				return mMaterial;
			}
			set {
				mMaterial = value;
			}
		}
		
		public override int animate (int time) 
		{
			base.animate (time);

			// Passes the time to each component that is set. Fog is not animated here.
			if(mPolygonMode != null) {
				mPolygonMode.animate(time);
			}
			
			if(mCompositinMode != null) {
				mCompositinMode.animate(time);
			}
			
			if(mMaterial != null) {
				mMaterial.animate(time);
			}
			
			// Walks every one of the 16 slots, so a texture at index 15 is animated even when
			// lower slots are empty.
			for( int cnt = 0; cnt < 16; cnt++ ) {
				
				if(mTexture[cnt] != null) {
					mTexture[cnt].animate(time);
				}
			}
			
			// Returns 0 whatever the base object or components return.
			return 0;
		}
	}
}
