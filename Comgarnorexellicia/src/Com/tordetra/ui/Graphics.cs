/*
 * Draws images, text, rectangles and lines onto one of two targets. A Graphics from
 * Canvas.getGraphics has no Android canvas and mDrawToScreenF set, so it queues SpriteManager
 * sprites shifted by the origin. One from Image.getGraphics draws into that image's bitmap through
 * an Android Canvas, then calls the image's reregisterTexture so its texture follows the new
 * pixels. Colour from setColor, the flip mode, the origin and the clip rectangle are per-instance
 * state read by later calls. Bitmap clipping uses Save and ClipRect, while sprites are checked by
 * hand only after setClipForMiniMap.
 */
using System;
using System.IO;
using Android.Graphics;
using com.garnorex.ellicia;
using com.garnorex.ellicia.media;
using com.tordetra.ui.graphics3d;

namespace com.tordetra.ui {

    public class Graphics {
        /// <summary>
        /// This is null for screen graphics; Image.getGraphics sets it to a canvas over the image's
        /// bitmap.
        /// </summary>
        public Android.Graphics.Canvas	mCanvas;
        public Font  		mCurrentFont = new Font();
        /// <summary>
        /// Holds red, green, blue and alpha in that order, each 0–255, filled by setColor.
        /// </summary>
        public int[]  	mCurrentColor = new int[4];
        public Paint 		mPaint = new Paint();
        /// <summary>
        /// Selects the sprite branch in drawString, fillRect and drawLine. drawImage uses its
        /// canvas branch only when mCanvas is set and this flag is false.
        /// </summary>
        public bool		mDrawToScreenF = false;
        /// <summary>
        /// Must be non-null for canvas-branch draws, which all call its reregisterTexture.
        /// </summary>
        public Image		mDrawTargetImage = null;

        private Matrix 		mMatrix = new Matrix();
        private Random 		mRandom = new Random(); 
        
        public const int FLIP_NONE               = 0;
        public const int FLIP_HORIZONTAL         = 1;
        public const int FLIP_VERTICAL           = 2;
        public const int FLIP_ROTATE             = 3;
        public const int FLIP_ROTATE_LEFT        = 4;
        public const int FLIP_ROTATE_RIGHT       = 5;
        public const int FLIP_ROTATE_RIGHT_HORIZONTAL = 6;
        public const int FLIP_ROTATE_RIGHT_VERTICAL   = 7;

        /// <summary>
        /// Only drawImage reads this, and it stays in force until setFlipMode changes it.
        /// </summary>
        private int mFlipMode = FLIP_NONE;

        /// <summary>
        /// Arms antialiasing for the next sprite made by drawImage or by an emoji in
        /// drawStringWithTag. That sprite clears the flag; canvas draws leave it set.
        /// </summary>
        public void antiAliasOnetime() {
            mAntialiasFlagOnetime = true;
        }
       
        public void drawImage(Image image,int x, int y) {
            // Draws the whole bitmap at its own size.
            drawImage(image, x, y, 0, 0, image.mBitmap.Width, image.mBitmap.Height);
        }
        
        /// <summary>
        /// Draws the source area at r0, r1 of size getWidth × getHeight without scaling.
        /// </summary>
        public void drawImage(Image image,int x, int y, int r0, int r1, int getWidth, int getHeight) {
            drawImage(image, x, y, getWidth, getHeight, r0, r1, getWidth, getHeight);
        }

        /// <summary>
        /// Draws the source rectangle (r0, r1, getWidth, getHeight) scaled to drawWidth ×
        /// drawHeight at x, y. The canvas branch runs when mCanvas is set and mDrawToScreenF is
        /// false. Otherwise a sprite is queued from the image's registered texture.
        /// </summary>
        public void drawImage(Image image,int x, int y, int drawWidth, int drawHeight, int r0, int r1, int getWidth, int getHeight) {
            bool isDrawTargetIsScreen = false;
            if ((mCanvas != null) && (mDrawToScreenF == false)) {
                isDrawTargetIsScreen = true;
            }
            if (!isDrawTargetIsScreen) {
                // The sprite branch returns without drawing when the image has no texture slot,
                // the slot is empty, or the minimap clip does not wholly contain the destination.
                if (image.mTextureNum == -1) {
                    return ;
                }
                if (TextureManager.mTextureData[image.mTextureNum] == null) {
                    return;
                }
                if (!checkInClipAreaMiniMap(x, y, drawWidth, drawHeight)) {
                    return;
                }
                Sprite  sprite = SpriteManager.createSprite();
                sprite.setTexture(TextureManager.mTextureData[image.mTextureNum]);
                if (sprite != null) {
                    // Only FLIP_NONE and the three rotation modes set a sprite rotation; the other
                    // modes leave setRotation uncalled.
                    switch (mFlipMode) {
                        case FLIP_NONE:
                            sprite.setRotation(0);
                            break;
                        case FLIP_ROTATE:
                            sprite.setRotation(180);
                            break;
                        case FLIP_ROTATE_LEFT:
                            sprite.setRotation(90);
                            break;
                        case FLIP_ROTATE_RIGHT:
                            sprite.setRotation(270);
                            break;
                        case FLIP_HORIZONTAL: // 未対応
                            break;
                        case FLIP_VERTICAL: // 未対応
                            break;	
                        case FLIP_ROTATE_RIGHT_HORIZONTAL:	// (反転）＋右90度回転
                            break;	
                        case FLIP_ROTATE_RIGHT_VERTICAL:
                            break;
                    }
                    sprite.setGetBitmapArea(r0, r1, getWidth, getHeight);
                    sprite.setBitmapDrawSize(drawWidth, drawHeight);
                    // The white tint keeps the texture's own colours, so only image.mAlpha changes
                    // the result.
                    sprite.setColor(255, 255, 255, image.mAlpha);
                    if (mAntialiasFlagOnetime) {
                        mAntialiasFlagOnetime = false;
                        sprite.setAntialias(true);
                    }
                    // The origin is added only here, after the clip check has used unshifted
                    // coordinates.
                    sprite.setDraw( x + originX, y + originY );
                }
            } else {
                // The elapsed time of the canvas branch, including any flip work, is added to
                // Global.spentTimeDrawOtherBitmap.
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();

                // Flipping renders the source area through a matrix into a scratch bitmap, then
                // draws that bitmap through the unflipped path.
                if (mFlipMode != FLIP_NONE) {
                    Image flipedImage = new Image();
                    // Marks the scratch image so it never registers a texture of its own.
                    flipedImage.setReregisterTexture(false);
                    Matrix matrix = new Matrix();
                    int matrixOffsetX = 0;
                    int matrixOffsetY = 0;
                    int tmpWidth  = getWidth;
                    int tmpHeight = getHeight;
                    bool sizeSwap  = false;
                    // Each offset moves the transformed area back to non-negative coordinates.
                    // Rotating by 90 maps (x, y) to (-y, x), so y in 0..h lands at x -h..0, and
                    // FLIP_ROTATE_RIGHT adds h. A horizontal scale maps 0..w to -w..0 and adds w.
                    // Rotating by 90 and then mirroring horizontally maps (x, y) to (y, x), which
                    // is already in range, so that mode adds no offset.
                    switch (mFlipMode) {
                        case FLIP_HORIZONTAL:
                            matrix.PostScale(-1, 1);
                            matrixOffsetX += tmpWidth;
                            break;
                        case FLIP_VERTICAL:
                            matrix.PostScale(1, -1);
                            matrixOffsetY += tmpHeight;
                            break;
                        case FLIP_ROTATE:
                            matrix.PostRotate(180);
                            matrixOffsetX += tmpWidth;
                            matrixOffsetY += tmpHeight;
                            break;
                        case FLIP_ROTATE_LEFT:
                            matrix.PostRotate(-90);
                            matrixOffsetY += tmpWidth;
                            sizeSwap = true;
                            break;
                        case FLIP_ROTATE_RIGHT:
                            matrix.PostRotate(90);
                            matrixOffsetX += tmpHeight;
                            sizeSwap = true;
                            break;
                        case FLIP_ROTATE_RIGHT_HORIZONTAL:
                            matrix.PostRotate(90);
                            matrix.PostScale(-1, 1);
                            sizeSwap = true;
                            break;
                        case FLIP_ROTATE_RIGHT_VERTICAL:
                            matrix.PostRotate(90);
                            matrix.PostScale(1, -1);
                            matrixOffsetX += tmpHeight;
                            matrixOffsetY += tmpWidth;
                            sizeSwap = true;
                            break;
                        default:
                        case FLIP_NONE:
                            break;
                    }
                    // A quarter turn swaps the area's width and height, so the scratch bitmap and
                    // the later draw size are swapped too.
                    if (!sizeSwap) {
                        // The scratch bitmap is sized from the source area and only that area is
                        // drawn into it; the copy is then drawn at the requested size.
                        flipedImage.mBitmap = Android.Graphics.Bitmap.CreateBitmap(getWidth, getHeight, Bitmap.Config.Argb8888);
                    } else {
                        flipedImage.mBitmap = Android.Graphics.Bitmap.CreateBitmap(getHeight, getWidth, Bitmap.Config.Argb8888);
                    }
                    // PreTranslate acts first on each point, moving the source corner (r0, r1) to
                    // 0, 0 before the flip; PostTranslate acts last. For example, area (16, 0, 32,
                    // 16) with FLIP_ROTATE_RIGHT maps (48, 16) to (32, 16), then to (-16, 32),
                    // then to (0, 32) inside a 16 × 32 bitmap.
                    matrix.PreTranslate(-r0, -r1);
                    matrix.PostTranslate(matrixOffsetX, matrixOffsetY);
                    Android.Graphics.Canvas c = new Android.Graphics.Canvas(flipedImage.mBitmap);
                    Paint p = null;
                    c.DrawBitmap(image.mBitmap, matrix, p);
                    // The flip mode is cleared so the recursive call takes the direct branch, then
                    // restored so later calls still flip.
                    int tmpflipMode = mFlipMode;
                    mFlipMode = FLIP_NONE;
                    // Draws the scratch bitmap whole. A rotated result is drawn drawHeight wide
                    // and drawWidth tall.
                    drawImage(flipedImage, x, y, sizeSwap ? drawHeight : drawWidth, sizeSwap ? drawWidth : drawHeight, 0, 0, flipedImage.mBitmap.Width, flipedImage.mBitmap.Height);
                    mFlipMode = tmpflipMode;
                    matrix.Dispose();
                    c.Dispose();
                    flipedImage.dispose();
                    Tools_common.SystemGCCollect();
                } else {
                    // The direct copy uses src for the source area and scales it into dst at x, y
                    // without the origin. A copy of mPaint carries image.mAlpha with white colour.
                    Rect src = new Rect(r0, r1, r0+getWidth, r1+getHeight);
                    Rect dst = new Rect(x, y, x+drawWidth, y+drawHeight);
                    Paint p = new Paint(mPaint);
                    p.SetARGB(image.mAlpha, 255, 255, 255);
                    mCanvas.DrawBitmap(image.mBitmap, src, dst, p);
                    p.Dispose();
                    src.Dispose();
                    dst.Dispose();
                }
                // Re-registers the target image's texture so sprites of that image show the new
                // pixels. For a flipped draw this also runs inside the recursive call.
                mDrawTargetImage.reregisterTexture();
                sw.Stop();
                Global.spentTimeDrawOtherBitmap += sw.ElapsedMilliseconds;
            }
        }

        /// <summary>
        /// Forwards arguments unchanged: x1, y1 is the destination, w1 × h1 the draw size, x2, y2
        /// the source corner and w2 × h2 the source size.
        /// </summary>
        public void drawScaledImage(Image image, int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2) {
            drawImage(image, x1, y1, w1, h1, x2, y2, w2, h2);
        }

        public const int BLACK  = 0;
        public const int BLUE   = 1;
        public const int LIME   = 2;
        public const int AQUE   = 3;
        public const int RED    = 4;
        public const int FUCHSIA= 5;
        public const int YELLOW = 6;
        public const int WHITE  = 7;
        public const int GRAY   = 8;
        public const int NAVY   = 9;
        public const int GREEN  = 10;
        public const int TEAL   = 11;
        public const int MAROON = 12;
        public const int PURPLE = 13;
        public const int OLIVE  = 14;
        public const int SILVER = 15;

        /// <summary>
        /// Packs an opaque ARGB colour. Components are added without masking, so each must be
        /// 0–255; for example, (255, 128, 0) gives 0xFFFF8000.
        /// </summary>
        public static int getColorOfRGB(int r,int g,int b) {
            return unchecked((int)0xFF000000) + (r<<16) + (g<<8) + b;
        }

		/// <summary>
		/// Alpha goes to the top byte, so an alpha of 128 or more gives a negative int.
		/// </summary>
		public static int getColorOfRGB(int r,int g,int b,int a) {
			return (a << 24) + (r << 16) + (g << 8) + b;
		}
    
        public static int getColorOfName(int name) {
            Tools.trace("getColorOfName()");
            Tools.trace("getColorofName() does not work yet.");
            return (0);
        }

        /// <summary>
        /// Unpacks ARGB into mCurrentColor; for example, 0x80FF0000 gives r 255, g 0, b 0, a 128.
        /// The canvas text and diagonal-line branches ignore the stored alpha, while fillRect and
        /// the sprite branches use it.
        /// </summary>
        public void setColor(int color) {
            mCurrentColor[0] = (color >> 16) & 0xFF; //r
            mCurrentColor[1] = (color >> 8) & 0xFF; //g
            mCurrentColor[2] = (color) & 0xFF; //b
            mCurrentColor[3] = (color >> 24) & 0xFF; //a
        }

        /// <summary>
        /// Measures with the default font, not mCurrentFont, as the right-aligned variants below
        /// also do.
        /// </summary>
        public int getWidthDrawStringNumber(string str) {
            return (Font.getDefaultFont().getBBoxWidth(str));
        }
        
        public void drawStringNumber(string str ,int x,int y) {
            drawString(str,x+1,y);
        }

        /// <summary>
        /// Treats x as the right edge by subtracting the default font's width of str.
        /// </summary>
        public void drawStringRight(string str, int x, int y) {
            drawString(str,x-Font.getDefaultFont().getBBoxWidth(str),y);
        }

        public void drawFixedWidthString(string str, int x, int y) {
            drawString(str, x, y, true);
        }

        /// <summary>
        /// Uses the fixed-width measurement so the right edge matches fixed-width drawing.
        /// </summary>
        public void drawFixedWidthStringRight(string str, int x, int y) {
            drawString(str, x-Font.getDefaultFont().getBBoxWidthFixed(str), y, true);
        }

        /// <summary>
        /// Drops characters from the end until the default-font width fits maxWidth, then draws
        /// that prefix with nothing appended. At 10 pixels per character, "ABCDE" with maxWidth 30
        /// tries "ABCD" (40), then "ABC" (30), and draws "ABC". If no non-empty prefix fits, an
        /// empty string is drawn.
        /// </summary>
        public void drawStringMaxWidth(String str ,int x ,int y ,int maxWidth) {
            // 文字列幅計算
            int width = Font.getDefaultFont().getBBoxWidth( str );
            // 文字列が最大値を超えているか
            if (width > maxWidth) {
                string cutString = String.Copy( str );
                for (int strIdx = str.Length - 1; strIdx >= 0; strIdx--) {
                    // 文字列切り出し準備
                    cutString = str.Substring(0, strIdx);
                    // 文字列幅計算
                    width = Font.getDefaultFont().getBBoxWidth(cutString);
                    // 文字列が最大幅を超えていないか
                    if (width <= maxWidth) {
                        break;
                    }
                }
                drawString(cutString ,x ,y );
            } else {
                drawString(str ,x ,y );
            }
        }

        public void drawString(string str,int x,int y) {
            drawString(str, x, y, false);
        }

        /// <summary>
        /// These are top-anchored variants of drawString: y is shifted by mCurrentFont's ascent
        /// before drawing.
        /// </summary>
        public void drawStringTop(string str,int x,int y) {
            drawString(str, x, y + mCurrentFont.getAscent(), false);
        }

        public void drawFixedWidthStringTop(string str,int x,int y) {
            drawString(str, x, y + mCurrentFont.getAscent(), true);
        }

        /// <summary>
        /// In the sprite branch, the origin is added, the position is converted from
        /// coordinateSystemDocomo to the text system, and mCurrentColor including alpha tints the
        /// sprite. In the canvas branch, the origin is not used, alpha is full, the text size comes
        /// from mCurrentFont, y moves by the Paint's negative ascent, and the target texture is
        /// re-registered.
        /// </summary>
        public void drawString(string str,int x,int y, bool fixedWidth) {
            if (mDrawToScreenF) {
                Sprite sprite = SpriteManager.createSprite();
                sprite.setColor(mCurrentColor[0], mCurrentColor[1], mCurrentColor[2], mCurrentColor[3]);
                sprite.setCoordinateSystem(GLView1.coordinateSystemText);
                if (fixedWidth) {
                    sprite.setTextFixedWidth(fixedWidth);
                }
                sprite.setText(str);
                sprite.setDraw( Tools_common.convertToTextCoordsX(GLView1.coordinateSystemDocomo, x + originX), 
                								Tools_common.convertToTextCoordsY(GLView1.coordinateSystemDocomo, y + originY) );
            } else {
                Paint p = Global_each_platform.GetPaint();
                p.SetARGB(255, mCurrentColor[0], mCurrentColor[1], mCurrentColor[2]);
                p.TextSize = mCurrentFont.mSize;
                Tools.draw_text(mCanvas, str, x, y + (int)p.Ascent(), p);
                mDrawTargetImage.reregisterTexture();
            }
        }
		
		//テキストタグ対応のstring表示
		public void drawStringWithTag(string str,int x,int y){
			string matchConfigStr = "<#scripttag_";
			bool jni = false;
			int nextTagIndex = ExMethod.indexOf(str,matchConfigStr);
			if(nextTagIndex != -1){
				jni = true;
			}
			// This Paint is only used for measuring. Its text size follows coordinateSystemText so
			// widths match the text sprites.
			Paint p = Global_each_platform.GetPaint();
			p.TextSize = GLView1.coordinateSystemText.getFontSizeForPaint();
			p.SetARGB(255, 255, 255, 255);	// 白で
			int searchStart = 0;
			if(jni){
				// Half the full-width character width is kept as offValue, and emoji chips are
				// twice its integer part; for example, a width of 21 gives 10.5 and chips 20
				// pixels wide.
				float twoPaintWidth = Tools.get2BytesFontWidth(p);//全角文字列幅取得
				float offValue = twoPaintWidth / 2.0f;//画像間のオフセットマージン
				float emojiOffsetValue = (twoPaintWidth + offValue) / 2.0f;//絵文字幅オフセットのOFFに必要な計算値
				float offsetX = 0.0f;
				float currentOffsetY = y;
				for(int roopCnt = 0; roopCnt < str.Length; roopCnt++){
					//渡されたStringを1バイトずつ読んでマッチするものを順次処理していく
					int addLength = 0;//加算計算用
					string s = str.Substring(roopCnt,1);
					bool emojiFlag = false;//絵文字描画用のフラグ
					int emojiIndex = 0;
					// addLength is the tag length minus one, so adding it plus the loop increment
					// lands just after the tag; a 12-character tag at index 5 resumes at 17.
					TextTag tagText = TextTag.checkTag(str.Substring(roopCnt));
					if(tagText != null){
						addLength = tagText.mText.Length -1;//あまりがないはず
						searchStart += addLength;
						/****処理分岐****/
						if(tagText.mKind.Equals("emoji")){
							emojiIndex = Integer.parseInt(tagText.mParameter[0]);
							emojiFlag = true;
						}else if(tagText.mKind.Equals("return")){//改行コード
							offsetX = 0.0f;
							// On a line break, x restarts at the left and y moves down 14 units in
							// coordinateSystemDocomo.
							currentOffsetY+= 14;
							roopCnt += addLength;
							continue;
						}else if(tagText.mKind.Equals("color")){
						}
					}
					if(emojiFlag){
						int emojiChipSize = (int)offValue * 2;
						// The sheet is loaded once and kept in the static emojiImage, shared by
						// every Graphics.
						if(emojiImage == null){
							emojiImage = ImageManager.createImage("smartphone_other/emoji.png");
						}
						
						bool oldAntiAlias = p.AntiAlias;
						p.AntiAlias = true;//絵文字を表示する場合は一時的にアンチエイリアスをONに
						int emojiOffsetX = (int)offsetX;//オフセット値
						int drawEmojiX = Tools_common.convertToTextCoordsX(GLView1.coordinateSystemDocomo, x + originX) + emojiOffsetX;//Canvasに渡す変数
						int drawEmojiY = Tools_common.convertToTextCoordsY(GLView1.coordinateSystemDocomo, (int)currentOffsetY + originY) + GLView1.coordinateSystemText.getFontAscent();//Canvasに渡す変数
						
						// A missing sheet texture ends the whole call, so the rest of the string
						// is not drawn.
						if(TextureManager.mTextureData[emojiImage.mTextureNum] == null){
							return;
						}
						Sprite  sprite = SpriteManager.createSprite();
						sprite.setTexture(TextureManager.mTextureData[emojiImage.mTextureNum]);
						if(sprite != null){
						
							sprite.setColor(mCurrentColor[0], mCurrentColor[1], mCurrentColor[2], mCurrentColor[3]);
							int imgWidth = emojiImage.getWidth();
							// The sheet is cut into 24-pixel tiles read row by row. A
							// 240-pixel-wide sheet holds 10 per row, so index 23 is column 3, row
							// 2, with source (72, 48).
							int posWidth = imgWidth / 24;//1ドット24固定
							int ePosX = emojiIndex % posWidth;//xインデックス取得
							int ePosY = emojiIndex / posWidth;//yインデックス取得
							sprite.setCoordinateSystem(GLView1.coordinateSystemText);
							sprite.setGetBitmapArea(ePosX * 24, ePosY * 24, 24, 24);
							sprite.setBitmapDrawSize(emojiChipSize, emojiChipSize);
							if (mAntialiasFlagOnetime) {
							    mAntialiasFlagOnetime = false;
							    sprite.setAntialias(true);
							}
							sprite.setDraw( drawEmojiX, drawEmojiY );
						}
						p.AntiAlias = oldAntiAlias;//もとに戻す
						offsetX += emojiChipSize;
					}else{//通常の文字表示
						// The run ends at the next marker found from searchStart, or at the end of
						// the string.
						int nextTagIndex2 = str.IndexOf(matchConfigStr,searchStart);
						string otherChar;
						if(nextTagIndex2 != -1 && roopCnt != nextTagIndex2){
							otherChar = ExMethod.substring(str,roopCnt,nextTagIndex2);//次の別のタグの手前で切る
						}else{
							otherChar = ExMethod.substring(str,roopCnt,str.Length);//文字列終りまで取る
						}
						Sprite sprite = SpriteManager.createSprite();
	                        sprite.setCoordinateSystem(GLView1.coordinateSystemText);
	                        sprite.setColor(mCurrentColor[0], mCurrentColor[1], mCurrentColor[2], mCurrentColor[3]);
	                        sprite.setText(otherChar);
	                        sprite.setDraw( Tools_common.convertToTextCoordsX(GLView1.coordinateSystemDocomo, x + originX) + (int)offsetX,
	                        Tools_common.convertToTextCoordsY(GLView1.coordinateSystemDocomo, (int)currentOffsetY + originY));
						// The run length minus one is skipped by the addition at the end of the
						// loop body.
						addLength = otherChar.Length-1;
						searchStart = nextTagIndex2;//検索済地点の取得
						// Advances by the run's width as measured with the measuring Paint.
						offsetX += p.MeasureText(otherChar);
					}
					roopCnt += addLength;
				}
			}else{
				drawString(str,x,y);
			}
		}

        public void setPictoColorEnabled(bool flag) {
        }

        public void fillRect(int xpos, int ypos, int width, int height)
        {
            fillRect(xpos, ypos, width, height, true);
        }

        /// <summary>
        /// x1 and y1 are the width and height. On screen, the rectangle is drawn only if the
        /// minimap clip wholly contains it, either as one sprite or, for an outline, as four
        /// one-pixel sprites; (10, 20, 5, 3) gives sides at y 20 and 22 and at x 10 and 14. On a
        /// canvas, the alpha of mCurrentColor applies and ClipRect does the clipping.
        /// </summary>
        public void fillRect(int x0, int y0, int x1, int y1, bool fillFlag) {
            if (mDrawToScreenF) {
                // 描画範囲をチェック
                if (checkInClipAreaMiniMap(x0, y0, x1, y1)) {
                    if (fillFlag) {    // 塗りつぶしの場合
                        // スプライト生成
                        Sprite  spriteRect = SpriteManager.createSprite();
                        spriteRect.setColor(mCurrentColor[0], mCurrentColor[1], mCurrentColor[2], mCurrentColor[3]);
                        spriteRect.setRect(x1, y1);
                        spriteRect.setDraw( x0 + originX, y0 + originY );
                    } else {    // 直線の場合
                        // ４辺分（上辺、下辺、左辺、右辺）のスプライトを作成する
                        for (int sideCnt = 0; sideCnt < 4; ++sideCnt) {
                            // スプライト生成
                            Sprite spriteRect = SpriteManager.createSprite();
                            spriteRect.setColor(mCurrentColor[0], mCurrentColor[1], mCurrentColor[2], mCurrentColor[3]);
                            switch (sideCnt) {
                                case 0:    // 上辺
                                    spriteRect.setRect(x1, 1);
                                    spriteRect.setDraw(x0 + originX, y0 + originY);
                                    break;
                                case 1:    // 下辺
                                    spriteRect.setRect(x1, 1);
                                    spriteRect.setDraw(x0 + originX, y0 + originY + y1 - 1);
                                    break;
                                case 2:    // 左辺
                                    spriteRect.setRect(1, y1);
                                    spriteRect.setDraw(x0 + originX, y0 + originY);
                                    break;
                                case 3:    // 右辺
                                    spriteRect.setRect(1, y1);
                                    spriteRect.setDraw(x0 + originX + x1 - 1, y0 + originY);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            } else {
                Paint p = Global_each_platform.GetPaint();
                p.SetARGB(mCurrentColor[3], mCurrentColor[0], mCurrentColor[1], mCurrentColor[2]);
                if (fillFlag) {    // 塗りつぶしの場合

                    mCanvas.DrawRect(x0, y0, x0 + x1, y0 + y1, p);
                } else {
                    // 直線の場合
                    p.SetStyle(Paint.Style.Stroke);
                    // The right and bottom edges at x0 + x1 - 1 and y0 + y1 - 1 match the sprite
                    // outline. Fill is restored afterwards so the Paint is left in fill style.
                    mCanvas.DrawRect(x0, y0, x0 + x1 - 1, y0 + y1 - 1, p);
                    p.SetStyle(Paint.Style.Fill);
                }
            }
        }

        public void setPixel(int x, int y) {
            fillRect(x, y, 1, 1);
        }

        /// <summary>
        /// Draws an outline covering x0..x0 + x1 and y0..y0 + y1 inclusive. drawRect(0, 0, 4, 2)
        /// becomes fillRect(0, 0, 5, 3, false), with edges at x 0 and 4 and y 0 and 2.
        /// </summary>
        public void drawRect(int x0, int y0, int x1, int y1) {
            fillRect(x0, y0, x1+1, y1+1, false);
        }

        /// <summary>
        /// Endpoints are inclusive. Horizontal and vertical lines become one-pixel-thick rectangles
        /// starting at the smaller coordinate; for example, (5, 3) to (2, 3) gives fillRect(2, 3,
        /// 4, 1).
        /// </summary>
        public void drawLine(int x0, int y0, int x1, int y1) {
		    int width;
            // 横直線
		    if (y0 == y1) {
		        width = Math.Abs(x1 - x0) + 1;
		        if (x0 <= x1) {
		            fillRect(x0, y0, width, 1);
		        } else {
		            fillRect(x1, y0, width, 1);
		        }
		        return;
		    }
            // 縦直線
		    if (x0 == x1) {
		        width = Math.Abs(y1 - y0) + 1;
		        if (y0 <= y1) {
		            fillRect(x0, y0, 1, width);
		        } else {
		            fillRect(x0, y1, 1, width);
		        }
		        return;
		    }
            // それ以外の直線
            if (mDrawToScreenF) {
                // Screen diagonals use integer Bresenham with one sprite per pixel. From (0, 0) to
                // (3, 1), dx is 3, dy is -1, err starts at 2, and the plotted pixels are (0, 0),
                // (1, 0), (2, 1) and (3, 1).
                int dx = Math.Abs(x1 - x0);
                int dy = -Math.Abs(y1 - y0);
                int sx = x0 < x1 ? 1 : -1;
                int sy = y0 < y1 ? 1 : -1;
                int err = dx + dy;
                while (true) {
                    setPixel(x0, y0);
                    if (x0 == x1 && y0 == y1) {
                        break;
                    }
                    int e2 = 2 * err;
                    if (e2 >= dy) { err += dy; x0 += sx; }
                    if (e2 <= dx) { err += dx; y0 += sy; }
                }
                return;
            }
            // Canvas diagonals use a new opaque Paint, and the line is drawn only if its inclusive
            // bounding box fits the minimap clip.
            Paint p = new Paint();
            p.SetARGB(255, mCurrentColor[0], mCurrentColor[1], mCurrentColor[2]);
            int px, py, cx, cy;
            if (x0 < x1) {
                px = x0;
                cx = x1 - x0 + 1;
            } else {
                px = x1;
                cx = x0 - x1 + 1;
            }
            if (y0 < y1) {
                py = y0;
                cy = y1 - y0 + 1;
            } else {
                py = y1;
                cy = y0 - y1 + 1;
            }
            if (checkInClipAreaMiniMap(px, py, cx, cy)) {
                mCanvas.DrawLine(x0, y0, x1, y1, p);
            }
        }

        /// <summary>
        /// Lock and unlock only set GLView1.graphicsLockState to 1 and 2; unlock ignores its flag.
        /// </summary>
        public void Lock() {
            GLView1.graphicsLockState = 1;
        }

        public void unlock(bool flag) {
            GLView1.graphicsLockState = 2;
        }

        /// <summary>
        /// setClip clears the minimap flag, so the flag must be set after it, as here. The flag
        /// turns on the containment checks of the sprite branches.
        /// </summary>
        public void setClipForMiniMap(int x0, int y0, int x1, int y1) {
            setClip( x0, y0, x1, y1);
            mIsClippingMiniMap = true;
        }
        /// <summary>
        /// x1 and y1 are the width and height. Any earlier clip is cleared first, so only one
        /// canvas Save is outstanding for clearClip's Restore to pair with.
        /// </summary>
        public void setClip(int x0, int y0, int x1, int y1) {
            clearClip();
            if (mCanvas != null) {
                mCanvas.Save();
                mCanvas.ClipRect(x0, y0, x0 + x1, y0 + y1);
            }
            mClipX = x0;
            mClipY = y0;
            mClipWidth = x1;
            mClipHeight = y1;
            mIsClipping = true;
        }

        /// <summary>
        /// Restores only when a clip was set, matching setClip's Save; the minimap flag is cleared
        /// in every case.
        /// </summary>
        public void clearClip() {

            if (mIsClipping) {

                if (mCanvas != null) {
                    mCanvas.Restore();
                }

                mIsClipping = false;
                mClipX = 0;
                mClipY = 0;
                mClipWidth = 0;
                mClipHeight = 0;
            }
            mIsClippingMiniMap = false;
        }

        // MiniMapのクリップチェック用
        public bool checkInClipAreaMiniMap(int x, int y, int width, int height) {
            // Returns true when no minimap clip is set. Otherwise the rectangle must lie wholly
            // inside, edges included, so partial overlaps are rejected; clip (0, 0, 100, 100)
            // rejects (90, 10, 20, 5) because 110 > 100.
            bool isInside = false;
            if (!mIsClippingMiniMap) {
                isInside = true;
            } else if (x >= mClipX && y >= mClipY
                    && x + width <= mClipX + mClipWidth && y + height <= mClipY + mClipHeight) {
                isInside = true;
            }
            return isInside;
        }

        public void setFlipMode(int mode) {
            mFlipMode = mode;
        }

        /// <summary>
        /// This offset is added in the sprite branches only; canvas branches use coordinates as
        /// given.
        /// </summary>
        int originX, originY;
        public void setOrigin(int x,int y) { originX = x; originY = y; }
        public void setFont(Font font) { mCurrentFont = font; }

        private bool mIsClipping = false;
        private bool mIsClippingMiniMap = false;
        private int mClipX, mClipY, mClipWidth, mClipHeight;

        private bool mAntialiasFlagOnetime = false;
        private static Image emojiImage = null;

        public void drawCircle(int cx,int cy,int r) { }
    }
}

/* End of File */
