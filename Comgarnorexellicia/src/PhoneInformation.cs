/*
 * Draws a status strip at the bottom center of the UI area, left to right from fixed offsets: a
 * battery icon filled by charge level, a charging overlay, the level as text, the clock and the
 * current channel name. The icon image is created on the first call and reused afterwards.
 */
using com.tordetra.ui;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.data.field;

namespace com.garnorex.ellicia
{
	public class PhoneInformation
	{
		private static Image mImage;

		public static void draw(Graphics g)
		{
			//バッテリー情報、時間情報を描画する。
			
			if (mImage == null)
				mImage = ImageManager.createImage("smartphone_other/phone_information.png");
			
			//イメージを描画する。
			int number = TextureManager.searchTexture (mImage.mBitmap);
			if (number == -1)
				number = TextureManager.searchTexture(mImage.mBitmap);
			
			TextureData textureData = TextureManager.mTextureData [number];
			
			// The strip starts 146 pixels left of center and 36 above the bottom, and each later
			// item moves right by a fixed step of 40, 74 or 90.
			int x = GLView1.coordinateSystemUi.mWidth / 2 - 146;
			int y = GLView1.coordinateSystemUi.mHeight - 36;
			
			//バッテリーを描画する。
			Sprite sprite = SpriteManager.createSprite();
			sprite.setCoordinateSystem(GLView1.coordinateSystemUi);
			sprite.setAntialias(true);
			sprite.setTexture(textureData);
			sprite.setGetBitmapArea(0, 0, 36, 32);
			sprite.setDraw(x, y);

			// Maps 0..100 percent onto a fill up to 31 pixels wide, e.g. 50 gives 15; a level of
			// zero or below draws no fill.
			int level = Tools.getBatteryLevel () * 31 / 100;
			if (level > 0) {
				sprite = SpriteManager.createSprite();
				sprite.setCoordinateSystem(GLView1.coordinateSystemUi);
				sprite.setAntialias(true);
				sprite.setTexture(textureData);
				sprite.setGetBitmapArea(40, 0, level, 32);
				sprite.setDraw(x + 1, y);
			}
			if (Tools.getBatteryCharging ()) {
				sprite = SpriteManager.createSprite();
				sprite.setCoordinateSystem(GLView1.coordinateSystemUi);
				sprite.setAntialias(true);
				sprite.setTexture(textureData);
				sprite.setGetBitmapArea(0, 40, 36, 32);
				sprite.setDraw(x, y);
			}
			
			
			//パーセント表示をする。
			x += 40;

			sprite = SpriteManager.createSprite();
			sprite.setCoordinateSystem(GLView1.coordinateSystemUi);
			// A negative level is shown as ??% instead of a number.
			if (Tools.getBatteryLevel () < 0) {
				sprite.setText("??%");
			} else {
				sprite.setText(Tools.getBatteryLevel() + "%");
			}
			sprite.setDraw(x, y - GLView1.coordinateSystemUi.getFontAscent () + 8);
			
			x += 74;

			sprite = SpriteManager.createSprite();
			sprite.setCoordinateSystem(GLView1.coordinateSystemUi);
			sprite.setText(Tools.getClockTime());
			sprite.setDraw(x, y - GLView1.coordinateSystemUi.getFontAscent () + 8);

			x += 90;

			sprite = SpriteManager.createSprite();
			sprite.setCoordinateSystem(GLView1.coordinateSystemUi);
			sprite.setText(FieldData.CHANNEL.name);
			sprite.setDraw(x, y - GLView1.coordinateSystemUi.getFontAscent () + 8);
		}
	}
}
