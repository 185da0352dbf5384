using System;

namespace com.garnorex.ellicia
{
	/// <summary>
	/// One slot of TextureManager: the GL texture name, the bitmap it was made from (kept so the
	/// texture can be made again after the GL context is lost) and, for text textures, the string.
	/// </summary>
	public class TextureData
	{
		/// <summary>
		/// GL texture name; 0 until the texture has been created on the UI thread.
		/// </summary>
		public int mNum;

		/// <summary>
		/// Size of the source bitmap.
		/// </summary>
		public int mWidth;
		public int mHeight;

		/// <summary>
		/// Size of the power-of-two buffer actually uploaded.
		/// </summary>
		public int mBufferWidth;
		public int mBufferHeight;

		public Android.Graphics.Bitmap mBitmapRef;

		/// <summary>
		/// The string a text texture shows, and whether it was drawn fixed-width; null for images.
		/// </summary>
		public string mText;
		public bool mFixedWidthText;

		/// <summary>
		/// A texture with mCheckDeleteFlag is released by TextureManager.checkReleaseTexture unless
		/// mUsedFlag was set since the last check.
		/// </summary>
		public bool mCheckDeleteFlag;
		public bool mUsedFlag;

		public TextureData()
		{
			mNum = 0;
			mText = null;
			mBitmapRef = null;
			mFixedWidthText = false;
			mCheckDeleteFlag = false;
			mUsedFlag = false;
		}
	}
}
