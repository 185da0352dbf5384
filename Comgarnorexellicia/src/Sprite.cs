/*
 * Describes one 2D drawable, which can be a texture region, a solid rectangle or a text string,
 * and draws it with OpenGL ES 1.1 through GraphicUtil2d. Position and size are kept in the units
 * of a CoordinateSystem and are mapped to view coordinates only in draw(). setText renders the
 * string into a bitmap with Android's Canvas and Paint and registers it with TextureManager,
 * reusing an existing texture when the same text was already rendered, and then marks the sprite
 * as text. init(number) resets every field so an instance can be reused for a different sprite.
 */
using System;

using com.tordetra.ui;

using OpenTK.Graphics.ES11;
using OpenTK.Platform.Android;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

using com.garnorex.android;


namespace com.garnorex.ellicia
{
    public class Sprite
    {
        public bool mUsingFlag;

        /// <summary>
        /// Picks the per-character cell layout in setText and forms part of the key for the text
        /// texture cache.
        /// </summary>
        private bool mFixedWidthText;
        public string mText;

        private int mTextSize;
        private int mRotation;
        /// <summary>
        /// Top-left position in coordinate-system units; for text sprites setDraw has already added
        /// the font ascent to mY.
        /// </summary>
        public int mX, mY;

        /// <summary>
        /// mWidth and mHeight are the drawn size; mTextureWidth and mTextureHeight give the size of
        /// the source region in texture pixels, where -1 means use the drawn size, resolved on the
        /// first draw().
        /// </summary>
        private int mWidth, mHeight;
        private int mTextureWidth, mTextureHeight;
        /// <summary>
        /// Top-left of the source region inside the texture buffer, set by setGetBitmapArea.
        /// </summary>
        private int mBitmapGetX, mBitmapGetY;

        public int mNumber;

        /// <summary>
        /// Colour channels in 0..255; draw() divides each by 255 before passing them to
        /// GraphicUtil2d.
        /// </summary>
        public int mColorR, mColorG, mColorB, mColorA;
        public bool mAddBlendFlag;
        private bool mAntiAliasFlag;

        private CoordinateSystem mCoordinateSystem;

        public TextureData mTextureData;

        /// <summary>
        /// Chooses the draw path: BITMAP and TEXT draw mTextureData, RECT draws a plain coloured
        /// quad.
        /// </summary>
        public int mSpriteType;
        public const int SPRITE_TYPE_BITMAP = 0;
        public const int SPRITE_TYPE_RECT = 1;
        public const int SPRITE_TYPE_TEXT = 2;

        //button-specific
        public const int SPRITE_BUTTON_DIRECTION_UP    = 5;
        public const int SPRITE_BUTTON_DIRECTION_DOWN  = 6;
        public const int SPRITE_BUTTON_DIRECTION_LEFT  = 7;
        public const int SPRITE_BUTTON_DIRECTION_RIGHT = 8;
        public const int SPRITE_BUTTON_SELECT          = 9;

        /// <summary>
        /// Per-sprite canvas kept across setText calls; its clip is set only when it is created,
        /// from the first bitmap it is given.
        /// </summary>
        private Android.Graphics.Canvas canvas;

        /// <summary>
        /// The sprite type stays at its default of 0, SPRITE_TYPE_BITMAP, and the texture sizes
        /// start at -1 so draw() uses the drawn size.
        /// </summary>
        public Sprite(int number)
        {
            this.mNumber = number;
            this.mTextureData = null;
            this.mTextureWidth = -1;
            this.mTextureHeight = -1;
            this.setCoordinateSystem(GLView1.coordinateSystemDocomo);
            this.setColor(255, 255, 255, 255);
            this.mAntiAliasFlag = false;
            this.mFixedWidthText = false;
        }

        public void init(int number)
        {
            this.mUsingFlag = false;
            this.canvas = null;
            mFixedWidthText = false;
            this.mText = null;
            this.mTextSize = 0;
            this.mRotation = 0;
            this.mX = 0;
            this.mY = 0;
            this.mWidth = 0;
            this.mHeight = 0;
            this.mTextureWidth = 0;
            this.mTextureHeight = 0;
            this.mBitmapGetX = 0;
            this.mBitmapGetY = 0;
            this.mNumber = number;
            // These zeros are overwritten by the setColor call at the end, so a reset sprite is
            // opaque white.
            this.mColorR = 0;
            this.mColorG = 0;
            this.mColorB = 0;
            this.mColorA = 0;
            this.mAddBlendFlag = false;
            this.mAntiAliasFlag = false;
            this.mSpriteType = Sprite.SPRITE_TYPE_BITMAP;
            this.mTextureData = null;
            // -1 replaces the 0 assigned above, so the source region again follows mWidth and
            // mHeight when drawn.
            this.mTextureWidth = -1;
            this.mTextureHeight = -1;
            this.setCoordinateSystem(GLView1.coordinateSystemDocomo);
            this.setColor(255, 255, 255, 255);
        }

        public int getWidth()
        {
            return this.mWidth;
        }

        public int getHeight()
        {
            return this.mHeight;
        }

        public void setRotation(int rotation)
        {
            this.mRotation = rotation;
        }

        /// <summary>
        /// Switches to a solid rectangle; mTextureData is kept, but draw() ignores it for this
        /// type.
        /// </summary>
        public void setRect(int width, int height)
        {
            this.mSpriteType = Sprite.SPRITE_TYPE_RECT;
            this.mWidth = width;
            this.mHeight = height;
        }

        public void setTextFixedWidth(bool flag)
        {
            this.mFixedWidthText = flag;
        }

        /// <summary>
        /// Uses the shared Paint from Global_each_platform.GetPaint.
        /// </summary>
        public void setText(string text)
        {
            this.setText(text, null);
        }

        static Image tmpImage;
        static Image emojiImage;

        /// <summary>
        /// A null text returns at once and leaves the sprite unchanged. The paint passed in has its
        /// text size and colour overwritten, and with no paint the shared one is changed.
        /// </summary>
        public void setText(string text, Android.Graphics.Paint paint)
        {
            if (text == null)
            {
                return;
            }

            // An empty string becomes one space, so there is still something to measure and a
            // non-empty text to key the texture cache on.
            if (text.Length == 0)
            {
                text = " ";
            }
            this.mText = text;

            this.mAntiAliasFlag = true;

            if (paint == null)
            {
                paint = Global_each_platform.GetPaint();
            }

            // The layout height is based on getFontSize, while glyphs are measured and drawn at
            // getFontSizeForPaint.
            this.mTextSize = this.mCoordinateSystem.getFontSize();
            paint.TextSize = this.mCoordinateSystem.getFontSizeForPaint();

            if (this.mFixedWidthText == true)
            {
                mWidth = Tools.getFixedTextWidth(text, paint);
            }
            else
            {
                mWidth = (int)paint.MeasureText(text);
            }

            // Android's Bitmap.CreateBitmap throws for a zero width, so a zero measurement is
            // raised to 1 pixel.
            if (mWidth == 0)
            {
                Tools.trace("Sprite.cs:setText() mWidth==0 , it changes 1");
                mWidth = 1;
            }
            mHeight = this.mTextSize;
            // Integer math gives 1.4 times the font size, rounded down: 20 gives 280/10 = 28, and
            // 15 gives 210/10 = 21.
            mHeight = mHeight * 14 / 10;
            this.mTextureWidth = -1;
            this.mTextureHeight = -1;

            // The cache is keyed on the text and the fixed-width flag. A hit reuses that texture
            // without drawing, and mWidth and mHeight keep the values measured above.
            TextureData textureData = TextureManager.searchText(text, this.mFixedWidthText);

            if (textureData != null)
            {
                this.mTextureData = textureData;
            }
            else
            {
                Bitmap.Config conf = Bitmap.Config.Argb8888;
                Bitmap bitmap = Bitmap.CreateBitmap(mWidth, mHeight, conf);

                if (canvas == null)
                {
                    canvas = new Android.Graphics.Canvas();
                    canvas.ClipRect(0, 0, bitmap.Width, bitmap.Height);
                }
                canvas.SetBitmap(bitmap);
                // Text is rasterised in opaque white; the sprite's own RGBA values are passed
                // separately to the draw call.
                paint.SetARGB(255, 255, 255, 255);

                if (this.mFixedWidthText == true)
                {
                    // Cell sizes come from the width of a full-width character: with a full width
                    // of 20 the half cell is 10 and the split point between half and full cells is
                    // (20 + 10) / 2 = 15.
                    float fullCharacterWidth = Tools.get2BytesFontWidth(paint);
                    float fullCharacterHalf = fullCharacterWidth / 2;
                    float kanaCharacterWidth = (fullCharacterWidth + fullCharacterHalf) / 2;
                    float addWidth = 0;

                    for (int i = 0; i < text.Length; i++)
                    {
                        int addNumber = 0;

                        string f_char = text.Substring(i, 1);
                        bool oneByteFlag = false;

                        bool emojiFlag = false;
                        int emojiNumber = 0;
                        // Checks for a tag starting at this character; when one is found,
                        // addNumber skips the rest of its characters after drawing, and an emoji
                        // tag's first parameter selects the icon.
                        TextTag tag = TextTag.checkTag(text.Substring(i));
                        if (tag!=null)
                        {
                            addNumber = tag.mText.Length - 1;

                            if(tag.mKind.Equals("emoji"))
                            {
                                emojiFlag = true;
                                emojiNumber = Integer.parseInt(tag.mParameter[0]);
                            }
                        }

                        if(oneByteFlag || emojiFlag)
                        {
							if(oneByteFlag)
							{
                                if (tmpImage == null)
                                {
                                    tmpImage = com.garnorex.ellicia.media.ImageManager.createImage("smartphone_other/onebyte_characters.png");
                                }

							}
							else
							{
                                if (emojiImage == null)
                                {
                                    emojiImage = com.garnorex.ellicia.media.ImageManager.createImage("smartphone_other/emoji.png");
                                }
							}
							
                            Rect src;
                            if(oneByteFlag)
							{
                                src = new Rect(0, 0, 16, 32);
							}
							else
							{
                                // Emoji are 24-pixel cells laid side by side in the atlas: index 3
                                // reads x 72 to 96 and y 0 to 24.
                                src = new Rect(emojiNumber * 24, 0, emojiNumber * 24 + 24, 24);
							}

                            int iconSize;
                            if(oneByteFlag)
							{
                                iconSize = (int)(fullCharacterHalf);
							}
							else
							{
								iconSize = (int)(fullCharacterWidth);
							}
							
                            // The target is a square one full cell high at the current pen
                            // position: with addWidth 40 and a full width of 20 it is (40,0) to
                            // (60,20).
                            Rect dst = new Rect((int)addWidth, 0, (int)(addWidth + iconSize), (int)(fullCharacterHalf * 2));

                            // Anti-aliasing is forced on for the icon and the shared paint's
                            // previous setting is restored afterwards.
                            bool aliasFlag = paint.AntiAlias;
                            paint.AntiAlias = true;
                            
							if(oneByteFlag)
							{
                               canvas.DrawBitmap(tmpImage.mBitmap, src, dst, paint);
							}
							else
							{
                                canvas.ClipRect(0, 0, bitmap.Width, bitmap.Height);
                               canvas.DrawBitmap(emojiImage.mBitmap, src, dst, paint);
							}
											  
                            paint.AntiAlias = aliasFlag;
                            addWidth += iconSize;
                        }
                        else
                        {
                            bool full2BytesFlag = false;
                            float charWidth = paint.MeasureText(f_char);
                            // Characters at least 0.75 of a full width get a full cell, narrower
                            // ones a centred half cell. With a full width of 20: width 16 gives a
                            // full cell, width 6 gives add_x = (10 - 6) / 2 = 2, and width 9 gives
                            // (int)0.5 = 0.
                            if (charWidth < kanaCharacterWidth)
                            {
                                full2BytesFlag = false;
                            }
                            else
                            {
                                full2BytesFlag = true;
                            }
                            int add_x = 0;
                            if (full2BytesFlag == false)
                            {
                                if (charWidth < fullCharacterHalf)
                                {
                                    add_x = (int)((fullCharacterHalf - charWidth) / 2);
                                }
                            }
                            Tools.draw_text(canvas, f_char, (int)addWidth + add_x, 0, paint);
                            // With doubleDrawTextFlag set, a second copy is drawn one pixel to the
                            // right, which thickens the strokes.
                            if (GLView1.doubleDrawTextFlag)
                            {
                                Tools.draw_text(canvas, f_char, (int)addWidth + add_x + 1, 0, paint);
                            }
                            if (full2BytesFlag == false)
                            {
                                addWidth += fullCharacterHalf;// 1 byteは取りあえず半分
                            }
                            else
                            {
                                addWidth += fullCharacterWidth;
                            }
                        }
                        // Moves past the tag's remaining characters; the loop's own i++ then steps
                        // to the character after the tag.
                        i += addNumber;

                    }
                }
                else
                {
                    // Without fixed width the whole string is drawn at once at the bitmap origin,
                    // in the paint's own proportional spacing.
                    Tools.draw_text(canvas, text, 0, 0, paint);
                    if (GLView1.doubleDrawTextFlag)
                    {
                        Tools.draw_text(canvas, text, 1, 0, paint);
                    }
                }

                // The returned index points into TextureManager.mTextureData. Storing the text and
                // the flag there lets a later searchText with the same text find this texture.
                int registerNumber = TextureManager.searchAndRegister(bitmap);


                TextureManager.mTextureData[registerNumber].mText = text;
                TextureManager.mTextureData[registerNumber].mFixedWidthText = this.mFixedWidthText;
                TextureManager.mTextureData[registerNumber].mCheckDeleteFlag = true;
                // setTexture sets the type to BITMAP and the size from the texture; the type is
                // switched back to TEXT at the end of this method.
                this.setTexture(TextureManager.mTextureData[registerNumber]);
                // The Java bitmap is recycled and disposed here, once registration is done.
                bitmap.Recycle();
                bitmap.Dispose();
            }

            // Set last because setTexture overwrote it. With TEXT, setDraw adds the font ascent
            // and draw() passes fixedWidthFlag true.
            this.mSpriteType = Sprite.SPRITE_TYPE_TEXT;
        }

        /// <summary>
        /// A null texture only logs a trace and leaves the sprite's previous state unchanged.
        /// </summary>
        public void setTexture(TextureData textureData)
        {
            if (textureData == null)
            {
                Tools.trace("textureData==null");
                return;
            }


            this.mSpriteType = Sprite.SPRITE_TYPE_BITMAP;
            this.mTextureData = textureData;
            this.mWidth = textureData.mWidth;
            this.mHeight = textureData.mHeight;
            this.mTextureWidth = -1;
            this.mTextureHeight = -1;
        }

        /// <summary>
        /// Selects a sub-rectangle of the texture; the drawn size equals the region until
        /// setBitmapDrawSize scales it.
        /// </summary>
        public void setGetBitmapArea(int getX, int getY, int width, int height)
        {
            this.mWidth         = width;
            this.mHeight        = height;

            this.mTextureWidth  = width;
            this.mTextureHeight = height;

            this.mBitmapGetX    = getX;
            this.mBitmapGetY    = getY;
        }

        /// <summary>
        /// Changes only the drawn size, so call it after setGetBitmapArea, which overwrites mWidth
        /// and mHeight. Without a source area, the first draw() copies mWidth and mHeight into the
        /// texture sizes, and later calls here then stretch that fixed region.
        /// </summary>
        public void setBitmapDrawSize(int drawWidth, int drawHeight)
        {
            this.mWidth         = drawWidth;
            this.mHeight        = drawHeight;
        }

        /// <summary>
        /// The sprite type must already be set, since for text sprites getFontAscent() is added to
        /// y; call this after setText.
        /// </summary>
        public void setDraw(int x, int y)
        {
            this.mX = x;
            if (this.mSpriteType == Sprite.SPRITE_TYPE_TEXT)
            {
                this.mY = y + this.mCoordinateSystem.getFontAscent();
            }
            else
            {
                this.mY = y;
            }
        }

        public void setColor(int colorR, int colorG, int colorB, int colorA)
        {
            this.mColorR = colorR;
            this.mColorG = colorG;
            this.mColorB = colorB;
            this.mColorA = colorA;
        }

        public void setAntialias(bool flag)
        {
            this.mAntiAliasFlag = flag;
        }

        public void setAddBlend(bool flag)
        {
            this.mAddBlendFlag = flag;
        }

        /// <summary>
        /// Translates to the sprite's centre and then scales a unit quad, so any rotation turns the
        /// sprite about its centre.
        /// </summary>
        public void draw()
        {
            float drawX = this.mX;
            float drawY = this.mY;

            // At 90 or 270 degrees width and height swap places, so the centre offset uses the
            // other dimension.
            if (this.mRotation == 90 || this.mRotation == 270)
            {
                drawX += this.mHeight / 2;
                drawY += this.mWidth / 2;
            }
            else
            {
                drawX += this.mWidth / 2;
                drawY += this.mHeight / 2;
            }

            drawX += this.mCoordinateSystem.mOffsetX;
            drawY += this.mCoordinateSystem.mOffsetY;

            // Centre to view space: divide by the system size, shift to -0.5..0.5, then scale by 2
            // horizontally and 3 vertically and flip Y. The drawable area therefore spans -1..1
            // across and 1.5 at the top to -1.5 at the bottom; a centre at x 0, y 0 maps to (-1,
            // 1.5).
            drawX = ((float)drawX) / this.mCoordinateSystem.mWidth;
            drawY = ((float)drawY) / this.mCoordinateSystem.mHeight;
            drawX -= 0.5f;
            drawY -= 0.5f;

            drawX *= 2.0f;

            drawY *= 3.0f;

            drawY *= -1;

            float scaleX;
            float scaleY;

            // Rotated sprites are scaled before the rotation is applied, so width is measured
            // against the system height with the vertical factor 3, and height against the system
            // width with the horizontal factor 2.
            if (this.mRotation == 90 || this.mRotation == 270)
            {
                scaleX = ((float)this.mWidth) / this.mCoordinateSystem.mHeight;
                scaleY = ((float)this.mHeight) / this.mCoordinateSystem.mWidth;

                scaleX *= 3.0f;
                scaleY *= 2.0f;
            }
            else
            {
                scaleX = ((float)this.mWidth) / this.mCoordinateSystem.mWidth;
                scaleY = ((float)this.mHeight) / this.mCoordinateSystem.mHeight;

                scaleX *= 2.0f;
                scaleY *= 3.0f;
            }

            // Resets the matrix so each sprite's transform does not build on the previous
            // sprite's.
            GL.LoadIdentity();
            GL.Translate(drawX, drawY, 0f);
            if (this.mRotation != 0)
            {
                GL.Rotate(this.mRotation, 0f, 0f, 1f);
            }
            
            switch (this.mSpriteType)
            {
                case Sprite.SPRITE_TYPE_BITMAP:
                case Sprite.SPRITE_TYPE_TEXT:
                    bool fixedWidthFlag = false;
                    if (this.mSpriteType == Sprite.SPRITE_TYPE_TEXT)
                    {
                        fixedWidthFlag = true;
                    }

                    // A bitmap or text sprite with no texture draws nothing.
                    if (this.mTextureData != null)
                    {
                        // Additive blending for this sprite only; the standard
                        // SrcAlpha/OneMinusSrcAlpha state is restored after the draw, so the two
                        // changes must stay paired.
                        if (this.mAddBlendFlag)
                        {
                            GL.BlendFunc(All.SrcAlpha, All.One);
                            GL.AlphaFunc(All.Greater, 0.0f);
                        }
                        if (this.mTextureWidth == -1)
                        {
                            this.mTextureWidth = this.mWidth;
                        }
                        if (this.mTextureHeight == -1)
                        {
                            this.mTextureHeight = this.mHeight;
                        }
                        int bufferWidth = this.mTextureData.mBufferWidth;
                        int bufferHeight = this.mTextureData.mBufferHeight;
                        // The source region as a fraction of the buffer: 100 by 28 pixels in a 128
                        // by 32 buffer gives 0.78125 by 0.875.
                        float widthBufRatio = ((float)mTextureWidth) / bufferWidth;
                        float heightBufRatio = ((float)mTextureHeight) / bufferHeight;
                        // Likewise the offset: x 64 in a 256-wide buffer starts at 0.25.
                        float addSrcCoodinateX = ((float)mBitmapGetX) / bufferWidth;
                        float addSrcCoodinateY = ((float)mBitmapGetY) / bufferHeight;
                        GraphicUtil2d.drawTexture(
                            this.mTextureData
                          , scaleX, scaleY




                          , addSrcCoodinateX, addSrcCoodinateY, widthBufRatio, heightBufRatio
                          , this.mColorR / 255.0f, this.mColorG / 255.0f, this.mColorB / 255.0f, this.mColorA / 255.0f

                          , this.mAntiAliasFlag
                          , fixedWidthFlag
                       );
                        if (this.mAddBlendFlag)
                        {
                            GL.BlendFunc(All.SrcAlpha, All.OneMinusSrcAlpha);
                            GL.AlphaFunc(All.Greater, 0.0f);
                        }
                    }
                    break;

                case Sprite.SPRITE_TYPE_RECT:
                    GraphicUtil2d.drawRect(
                        scaleX, scaleY
                        , this.mColorR / 255.0f, this.mColorG / 255.0f, this.mColorB / 255.0f, this.mColorA / 255.0f
                    );
                    break;
            }
        }

        /// <summary>
        /// Font size in setText, the ascent in setDraw and the mapping in draw() all read this, so
        /// set it before those calls.
        /// </summary>
        public void setCoordinateSystem(CoordinateSystem coordinateSystem)
        {
            this.mCoordinateSystem = coordinateSystem;
        }
    }


}
