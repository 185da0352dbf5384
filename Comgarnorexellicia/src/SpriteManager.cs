using System;
using System.Collections.Generic;

namespace com.garnorex.ellicia
{
	/// <summary>
	/// Frame list of the 2D sprites. createSprite hands out a cleared sprite that is drawn, in the
	/// order of creation, by the next drawAllSprites; after that the sprite goes back to the pool.
	/// </summary>
	public class SpriteManager
	{
		private static List<Sprite> mSprites = new List<Sprite>();
		private static int mUsedCount = 0;
		private static object lockObject = new object();

		public static Sprite createSprite()
		{
			lock (lockObject)
			{
				Sprite sprite;
				if (mUsedCount < mSprites.Count)
				{
					sprite = mSprites[mUsedCount];
					sprite.init(mUsedCount);
				}
				else
				{
					sprite = new Sprite(mUsedCount);
					mSprites.Add(sprite);
				}
				sprite.mUsingFlag = true;
				mUsedCount++;
				return sprite;
			}
		}

		/// <summary>
		/// Draws every sprite created since the last call (inside GLRenderState.Enable2D) and frees
		/// them. A texture drawn here counts as used for TextureManager.checkReleaseTexture.
		/// </summary>
		public static void drawAllSprites()
		{
			lock (lockObject)
			{
				for (int i = 0; i < mUsedCount; i++)
				{
					Sprite sprite = mSprites[i];
					if (sprite.mTextureData != null)
					{
						sprite.mTextureData.mUsedFlag = true;
					}
					sprite.draw();
					sprite.mUsingFlag = false;
				}
				mUsedCount = 0;
			}
		}

		/// <summary>
		/// Drops the sprites created this frame without drawing them.
		/// </summary>
		public static void setHideSprites()
		{
			lock (lockObject)
			{
				for (int i = 0; i < mUsedCount; i++)
				{
					mSprites[i].mUsingFlag = false;
				}
				mUsedCount = 0;
			}
		}
	}
}
