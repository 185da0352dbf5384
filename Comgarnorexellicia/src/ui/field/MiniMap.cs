/*
 * Draws a corner minimap of the current field: the map image cropped or shrunk into a frame, with
 * event icons, guild and party markers, a chain of script icons and a player cursor. create loads
 * the image and computes a fit scale, then scaleChange switches between a near view (an unscaled
 * crop around the player) and a far view (the whole map shrunk to fit). control must run before
 * draw on each frame, because it sets the crop origin and cursor position that draw reads. World x
 * and z become minimap x and y throughout. Marker positions come from setEventPlace, a ScriptIcon
 * linked list, and party and guild data in FieldData.
 */
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master.events;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia;
using com.garnorex.ellicia.data.@field;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.ui;

using Image = com.tordetra.ui.Image;
using Graphics = com.tordetra.ui.Graphics;

namespace com.garnorex.ellicia.ui.@field
{
	/// <summary>
	/// The range setting lives in Configuration, so any code that changes it must call scaleChange
	/// before the next control and draw.
	/// </summary>
	public class MiniMap
    {
		/// <summary>
		/// Source rectangles into this image are in image pixels, which are world units multiplied
		/// by defaultScale.
		/// </summary>
		public Image imgMiniMap;

		/// <summary>
		/// The background fill colour, also set as the image's transparent colour, so map pixels of
		/// that colour show the fill.
		/// </summary>
		private int backColor;

		/// <summary>
		/// Cursor position in minimap pixels, relative to the top-left of the visible map area; set
		/// by control.
		/// </summary>
		private int cursorX;

		private int cursorY;

		/// <summary>
		/// Facing in sixteenths of a turn, 0 to 15, after the wrap in control.
		/// </summary>
		private int cursorDir;

		/// <summary>
		/// 1 in the near view, miniMapDefaultScale in the far view.
		/// </summary>
		private float miniMapScale;

		private float miniMapDefaultScale;

		/// <summary>
		/// Inner frame size: the frame image minus MAP_FRAME_DISTANCE on each side.
		/// </summary>
		private int miniMapDrawAreaMaxW;

		private int miniMapDrawAreaMaxH;

		/// <summary>
		/// Offset that centres the visible map area inside the inner frame.
		/// </summary>
		private int miniMapDrawAreaX;

		private int miniMapDrawAreaY;

		private int miniMapDrawAreaW;

		private int miniMapDrawAreaH;

		/// <summary>
		/// Top-left of the crop in world units; always 0 in the far view.
		/// </summary>
		private int miniMapDrawX;

		private int miniMapDrawY;

		/// <summary>
		/// Crop size in world units.
		/// </summary>
		private int miniMapDrawW;

		private int miniMapDrawH;

		/// <summary>
		/// Parallel arrays indexed by event; a null icon means that event is not drawn.
		/// </summary>
		private ImageUI[] eventIcons;

		private int[] eventX;

		private int[] eventY;

		/// <summary>
		/// Head of a singly linked list chained through next.
		/// </summary>
		private ScriptIcon scriptIcon;

		private float defaultScale;

		/// <summary>
		/// Margin in pixels between the frame image's edge and the map inside it.
		/// </summary>
		private static int MAP_FRAME_DISTANCE = 3;

		public MiniMap()
        {
            this.clear();
        }

		/// <summary>
		/// Fits the whole map into the frame on the tighter axis. Example: inner frame 100x80,
		/// image 400x320 at defaultScale 2 gives a map of 200x160 world units and ratios 0.5 and
		/// 0.5, so the scale is 0.5. The int-by-float division keeps the fractional part.
		/// scaleChange must run last, because it reads the new image and scale.
		/// </summary>
		public void create(Image map, float defaultScale, int colorR, int colorG, int colorB)
        {
            this.defaultScale = defaultScale;
            this.backColor = Graphics.getColorOfRGB(colorR, colorG, colorB);
            this.imgMiniMap = map;
            this.imgMiniMap.setTransparentColor(this.backColor);
            this.imgMiniMap.setTransparentEnabled(true);
            this.miniMapDrawAreaMaxW = ImageUI.minimapFrame.getWidth() - MiniMap.MAP_FRAME_DISTANCE * 2;
            this.miniMapDrawAreaMaxH = ImageUI.minimapFrame.getHeight() - MiniMap.MAP_FRAME_DISTANCE * 2;
            this.miniMapDefaultScale = miniMapDrawAreaMaxW / (this.imgMiniMap.getWidth() / this.defaultScale);
            float num = miniMapDrawAreaMaxH / (this.imgMiniMap.getHeight() / this.defaultScale);
            if (this.miniMapDefaultScale > num)
            {
                this.miniMapDefaultScale = num;
            }
            this.scaleChange();
        }

		/// <summary>
		/// After dispose, control and draw would dereference the null image, so create must run
		/// again before either is called.
		/// </summary>
		public void dispose()
        {
            if (this.imgMiniMap != null)
            {
                this.imgMiniMap.dispose();
                this.imgMiniMap = null;
                Tools_common.SystemGCCollect();
            }
            this.eventIcons = null;
        }

		/// <summary>
		/// A field accepted by isTutorialField forces the near view, whatever the range setting
		/// holds.
		/// </summary>
		private bool isRangeNear()
        {
			if (Configuration.MAPSIZE_NEAR == Configuration.getValue(Configuration.ID_MINIMAP_RANGE))
			{
				return true;
			}
			if (FieldData.PLAYER_POSITION != null && MiniMap.isTutorialField(FieldData.PLAYER_POSITION.mstFieldId))
			{
				return true;
			}
			return false;
        }

		/// <summary>
		/// Matches only the fixed list of field ids written in the condition.
		/// </summary>
		public static bool isTutorialField(int fieldNumber)
        {
			if (356 == fieldNumber || 369 == fieldNumber || 370 == fieldNumber || 573 == fieldNumber || 574 == fieldNumber || 575 == fieldNumber || 576 == fieldNumber || 577 == fieldNumber || 578 == fieldNumber || 579 == fieldNumber || 580 == fieldNumber || 581 == fieldNumber || 582 == fieldNumber || 583 == fieldNumber || 584 == fieldNumber || 585 == fieldNumber || 601 == fieldNumber || 602 == fieldNumber || 603 == fieldNumber || 604 == fieldNumber || 605 == fieldNumber || 606 == fieldNumber || 607 == fieldNumber || 608 == fieldNumber || 609 == fieldNumber || 610 == fieldNumber || 611 == fieldNumber || 612 == fieldNumber || 613 == fieldNumber || 614 == fieldNumber || 615 == fieldNumber)
            {
                return true;
            }
            return false;
        }

		/// <summary>
		/// Near example: inner frame 100x80 on a 200x160 map gives a 100x80 crop at scale 1. A map
		/// smaller than the frame is cropped to its own size and centred. Far example: a 120x160
		/// map at scale 0.5 gives a 60x80 area and an X offset of (100-60)/2 = 20.
		/// </summary>
		public void scaleChange()
        {
            if (this.isRangeNear())
            {
                this.miniMapScale = 1f;
                this.miniMapDrawW = (((miniMapDrawAreaMaxW < this.imgMiniMap.getWidth() / this.defaultScale) ? this.miniMapDrawAreaMaxW : ((int)(this.imgMiniMap.getWidth() / this.defaultScale))));
                this.miniMapDrawH = (((miniMapDrawAreaMaxH < this.imgMiniMap.getHeight() / this.defaultScale) ? this.miniMapDrawAreaMaxH : ((int)(this.imgMiniMap.getHeight() / this.defaultScale))));
            }
            else
            {
                this.miniMapScale = this.miniMapDefaultScale;
                this.miniMapDrawW = (int)(this.imgMiniMap.getWidth() / this.defaultScale);
                this.miniMapDrawH = (int)(this.imgMiniMap.getHeight() / this.defaultScale);
            }
            this.miniMapDrawAreaW = (int)(miniMapDrawW * this.miniMapScale);
            this.miniMapDrawAreaH = (int)(miniMapDrawH * this.miniMapScale);
            this.miniMapDrawAreaX = (this.miniMapDrawAreaMaxW - this.miniMapDrawAreaW) / 2;
            this.miniMapDrawAreaY = (this.miniMapDrawAreaMaxH - this.miniMapDrawAreaH) / 2;
        }

		/// <summary>
		/// Also run by the constructor, so a new MiniMap has no markers until setEventPlace or
		/// setScriptIcon is called.
		/// </summary>
		public void clear()
        {
            this.eventIcons = null;
            this.eventX = null;
            this.eventY = null;
            this.scriptIcon = null;
        }

		/// <summary>
		/// Replaces all earlier event data. Icon types other than 1 and 2 leave a null entry, which
		/// draw skips. The z coordinate becomes the minimap y.
		/// </summary>
		public void setEventPlace(MasterEventPlace[] places)
        {
            this.eventIcons = new ImageUI[places.Length];
            this.eventX = new int[places.Length];
            this.eventY = new int[places.Length];
            for (int i = 0; i < places.Length; i++)
            {
                if (1 == places[i].iconType)
                {
                    this.eventIcons[i] = ImageUI.minimapIcon01;
                }
                else if (2 == places[i].iconType)
                {
                    this.eventIcons[i] = ImageUI.minimapIcon02;
                }
                this.eventX[i] = (int)places[i].x;
                this.eventY[i] = (int)places[i].z;
            }
        }

		/// <summary>
		/// An empty list takes the icon as its head and returns true; otherwise the head's add
		/// decides and its result is returned.
		/// </summary>
		public bool setScriptIcon(ScriptIcon icon)
        {
            if (this.scriptIcon == null)
            {
                this.scriptIcon = icon;
                return true;
            }
            return this.scriptIcon.add(icon);
        }

		/// <summary>
		/// Unlinks only the first node with a matching id. The head is checked first, then the walk
		/// tests each node's successor so the predecessor can be relinked. An empty list or an id
		/// that is not found changes nothing.
		/// </summary>
		public void clearScriptIcon(int id)
		{
			if (this.scriptIcon != null)
			{
				if (id == this.scriptIcon.id)
				{
					this.scriptIcon = this.scriptIcon.next;
					return;
				}
				for (ScriptIcon scriptIcon = this.scriptIcon; scriptIcon.next != null; scriptIcon = scriptIcon.next)
				{
					if (id == scriptIcon.next.id)
					{
						scriptIcon.next = scriptIcon.next.next;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Runs only while the minimap option is on; it registers the button and updates the crop
		/// and cursor from the player's position.
		/// </summary>
		public void control(FieldScene fs)
		{
			if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_UI_MINIMAP - 1].value)
			{
				// The frame size is converted into UI coordinates so the button's hit area,
				// centred on the frame, lines up with the drawn frame in the top-right corner.
				int convertFromOtherCoordinateSystemWidth = GLView1.coordinateSystemUi.convertFromOtherCoordinateSystemWidth(GLView1.coordinateSystemDocomo, ImageUI.minimapFrame.getWidth());
				int convertFromOtherCoordinateSystemHeight = GLView1.coordinateSystemUi.convertFromOtherCoordinateSystemHeight(GLView1.coordinateSystemDocomo, ImageUI.minimapFrame.getHeight());
				ButtonManager.setMinimapButton(GLView1.coordinateSystemUi.mWidth - convertFromOtherCoordinateSystemWidth / 2 + GLView1.mOffsetRight, convertFromOtherCoordinateSystemHeight / 2, convertFromOtherCoordinateSystemWidth, convertFromOtherCoordinateSystemHeight);
				SmartphoneUIFlag.show(73);
				// Any range value other than far becomes far. scaleChange runs at once so this
				// frame's crop uses the new range.
				if (ButtonManager.mVirtualKey.getPushState(33))
				{
					Tools.trace("minimap button pushed");
					if (Configuration.PARAMETERS[Configuration.ID_MINIMAP_RANGE - 1].value == Configuration.MAPSIZE_FAR)
					{
						Configuration.PARAMETERS[Configuration.ID_MINIMAP_RANGE - 1].value = Configuration.MAPSIZE_NEAR;
					}
					else
					{
						Configuration.PARAMETERS[Configuration.ID_MINIMAP_RANGE - 1].value = Configuration.MAPSIZE_FAR;
					}
					this.scaleChange();
				}
				float x = fs.pc.position.getX();
				float num = fs.pc.position.getZ();
				// Near example: crop width 100, player x 30 gives 30-50 = -20, clamped to 0, so
				// the cursor sits at 30. On a 200-unit map, x 190 gives 140, clamped to 100, so
				// the cursor sits at 90.
				if (this.isRangeNear())
				{
					this.miniMapDrawX = (int)(x - this.miniMapDrawW / 2);
					this.miniMapDrawY = (int)(num - this.miniMapDrawH / 2);
					if (this.miniMapDrawX < 0)
					{
						this.miniMapDrawX = 0;
					}
					else if (miniMapDrawX > this.imgMiniMap.getWidth() / this.defaultScale - miniMapDrawW)
					{
						this.miniMapDrawX = (int)(this.imgMiniMap.getWidth() / this.defaultScale) - this.miniMapDrawW;
					}
					if (this.miniMapDrawY < 0)
					{
						this.miniMapDrawY = 0;
					}
					else if (miniMapDrawY > this.imgMiniMap.getHeight() / this.defaultScale - miniMapDrawH)
					{
						this.miniMapDrawY = (int)(this.imgMiniMap.getHeight() / this.defaultScale) - this.miniMapDrawH;
					}
					this.cursorX = (int)(x - miniMapDrawX);
					this.cursorY = (int)(num - miniMapDrawY);
				}
				else
				{
					this.miniMapDrawX = 0;
					this.miniMapDrawY = 0;
					this.cursorX = (int)(x * this.miniMapScale);
					this.cursorY = (int)(num * this.miniMapScale);
				}
				// Example: degree 90 gives 4 and a direction of 8-4 = 4. Degree 270 gives 12 and
				// -4; C# % keeps the sign, so 16 is added to reach 12.
				this.cursorDir = (8 - (int)(fs.pc.degree * 16f / 360f)) % 16;
				if (this.cursorDir < 0)
				{
					this.cursorDir += 16;
					return;
				}
			}
		}

		/// <summary>
		/// Builds the marker's rectangle from its centre, grows it by one pixel on each side and
		/// asks the graphics whether it touches the minimap clip. Example: centre (50,40) and size
		/// 3x3 test (48,38,5,5).
		/// </summary>
		private bool checkInDrawArea(Graphics g, int centerX, int centerY, int width, int height)
		{
			bool result = false;
			int num = centerX - width / 2;
			int num2 = centerY - height / 2;
			int width2 = width;
			int height2 = height;
			if (g.checkInClipAreaMiniMap(num - 1, num2 - 1, width2 + 2, height2 + 2))
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// The origin is moved to the frame's left edge at the right of the screen, and clipping is
		/// limited to the frame. Both are restored at the end so later UI drawing is unaffected.
		/// </summary>
		public void draw(Graphics g)
		{
			if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_UI_MINIMAP - 1].value)
			{
				g.setOrigin(Global.DOCOMO_LAYER_WIDTH - GLView1.coordinateSystemDocomo.mOffsetX - ImageUI.minimapFrame.getWidth() + GLView1.mOffsetRightDocomo, 0);
				g.setClipForMiniMap(0, 0, ImageUI.minimapFrame.getWidth(), ImageUI.minimapFrame.getHeight());
				g.setColor(this.backColor);
				g.fillRect(MiniMap.MAP_FRAME_DISTANCE, MiniMap.MAP_FRAME_DISTANCE, this.miniMapDrawAreaMaxW, this.miniMapDrawAreaMaxH);
				// The source rectangle is the crop converted to image pixels. Example: in the near
				// view at defaultScale 2, crop x 100 and width 100 read image x 200 to 400 into
				// 100 screen pixels.
				g.drawScaledImage(this.imgMiniMap, this.miniMapDrawAreaX + MiniMap.MAP_FRAME_DISTANCE, this.miniMapDrawAreaY + MiniMap.MAP_FRAME_DISTANCE, this.miniMapDrawAreaW, this.miniMapDrawAreaH, (int)(miniMapDrawX * this.defaultScale), (int)(miniMapDrawY * this.defaultScale), (int)(miniMapDrawW * this.defaultScale), (int)(miniMapDrawH * this.defaultScale));
				if (this.eventIcons != null)
				{
					for (int i = 0; i < this.eventIcons.Length; i++)
					{
						if (this.eventIcons[i] != null)
						{
							int num;
							int num2;
							if (this.isRangeNear())
							{
								num = this.eventX[i] - this.miniMapDrawX;
								num2 = this.eventY[i] - this.miniMapDrawY;
							}
							else
							{
								num = (int)(this.eventX[i] * this.miniMapScale);
								num2 = (int)(this.eventY[i] * this.miniMapScale);
							}
							// Icons are centred on the event point and offset by the area origin
							// and the frame margin.
							int num3 = this.miniMapDrawAreaX + num - this.eventIcons[i].getWidth() / 2 + MiniMap.MAP_FRAME_DISTANCE;
							int num4 = this.miniMapDrawAreaY + num2 - this.eventIcons[i].getHeight() / 2 + MiniMap.MAP_FRAME_DISTANCE;
							if (!this.isRangeNear())
							{
								// In the far view, an icon at most 2 pixels past the top or left
								// edge is moved to 0.
								if (num3 < 0 && num3 >= -2)
								{
									num3 = 0;
								}
								if (num4 < 0 && num4 >= -2)
								{
									num4 = 0;
								}
							}
							this.eventIcons[i].draw(g, num3, num4);
						}
					}
				}
				// Each guild member becomes a green 3x3 square with a red centre pixel. A member
				// whose character has no position has that character cleared here.
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_MINIMAP_GUILD - 1].value && FieldData.GUILD.data != null)
				{
					if (FieldData.GUILD.data.members != null)
					{
                        for (int i = 0; i < FieldData.GUILD.data.members.Length; i++)
                        {
                            if (FieldData.GUILD.data.members[i] != null && FieldData.GUILD.data.members[i].character != null)
                            {
                                if (FieldData.GUILD.data.members[i].character.position != null)
                                {
                                    int num5 = (int)FieldData.GUILD.data.members[i].character.position.getX();
                                    int num6 = (int)FieldData.GUILD.data.members[i].character.position.getZ();
                                    if (this.isRangeNear())
                                    {
                                        num5 -= this.miniMapDrawX;
                                        num6 -= this.miniMapDrawY;
                                    }
                                    else
                                    {
                                        num5 = (int)(num5 * this.miniMapScale);
                                        num6 = (int)(num6 * this.miniMapScale);
                                    }
                                    num5 += this.miniMapDrawAreaX + MiniMap.MAP_FRAME_DISTANCE;
                                    num6 += this.miniMapDrawAreaY + MiniMap.MAP_FRAME_DISTANCE;
                                    if (this.checkInDrawArea(g, num5, num6, 3, 3))
                                    {
                                        g.setColor(Graphics.getColorOfRGB(0, 255, 60));
                                        g.fillRect(num5 - 1, num6 - 1, 3, 3);
                                        g.setColor(Graphics.getColorOfRGB(255, 0, 0));
                                        g.setPixel(num5, num6);
                                    }
                                }
                                else
                                    FieldData.GUILD.data.members[i].character = null;
                            }
                        }
                    }
                }
				// Party members are drawn as their 1-based slot number in magenta. A 7x12 box
				// centred on the position is tested, and the text is placed from its top-left plus
				// the default font's ascent.
				if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_MINIMAP_PARTY - 1].value)
				{
					g.setColor(Graphics.getColorOfRGB(255, 0, 255));

					if (FieldData.PARTY.data != null && FieldData.PARTY.data.members != null)
                    {
                        for (int j = 0; j < FieldData.PARTY.data.members.Length; j++)
                        {
                            if (FieldData.PARTY.data.members[j] != null && FieldData.PARTY.data.members[j].character != null)
                            {
                                if (FieldData.PARTY.data.members[j].character.position != null)
                                {
                                    int num7 = (int)FieldData.PARTY.data.members[j].character.position.getX();
                                    int num8 = (int)FieldData.PARTY.data.members[j].character.position.getZ();
                                    if (this.isRangeNear())
                                    {
                                        num7 -= this.miniMapDrawX;
                                        num8 -= this.miniMapDrawY;
                                    }
                                    else
                                    {
                                        num7 = (int)(num7 * this.miniMapScale);
                                        num8 = (int)(num8 * this.miniMapScale);
                                    }
                                    num7 += this.miniMapDrawAreaX + MiniMap.MAP_FRAME_DISTANCE;
                                    num8 += this.miniMapDrawAreaY + MiniMap.MAP_FRAME_DISTANCE;
                                    if (this.checkInDrawArea(g, num7, num8, 7, 12))
                                    {
                                        g.drawString((j + 1).ToString() ?? "", num7 - 3, (num8 - 6) + com.tordetra.ui.Font.getDefaultFont().getAscent());
                                    }
                                }
                                else
                                    FieldData.PARTY.data.members[j].character = null;
                            }
                        }
                    }
                }

				// Each script icon gets the same world-to-minimap conversion and is told which
				// view is active.
				for (ScriptIcon scriptIcon = this.scriptIcon; scriptIcon != null; scriptIcon = scriptIcon.next)
				{
					int num9;
					int num10;
					if (this.isRangeNear())
					{
						num9 = scriptIcon.x - this.miniMapDrawX;
						num10 = scriptIcon.z - this.miniMapDrawY;
					}
					else
					{
						num9 = (int)(scriptIcon.x * this.miniMapScale);
						num10 = (int)(scriptIcon.z * this.miniMapScale);
					}
					num9 += this.miniMapDrawAreaX + MiniMap.MAP_FRAME_DISTANCE;
					num10 += this.miniMapDrawAreaY + MiniMap.MAP_FRAME_DISTANCE;
					scriptIcon.draw(g, num9, num10, this.isRangeNear());
				}
				// num11 picks one of two cursor images from bit 1 of the direction; num12 is the
				// quarter turn, 0 to 3, and quarters 1 to 3 each set a flip mode. Example:
				// direction 6 gives image 1 and quarter 1.
				int num11 = this.cursorDir / 2 % 2;
				int num12 = this.cursorDir / 4;
				if (num12 == 3)
				{
					g.setFlipMode(4);
				}
				else if (num12 == 2)
				{
					g.setFlipMode(3);
				}
				else if (num12 == 1)
				{
					g.setFlipMode(5);
				}
				if (num12 % 2 == 0)
				{
					ImageUI.minimapCursors[num11].draw(g, this.miniMapDrawAreaX + this.cursorX - ImageUI.minimapCursors[num11].getWidth() / 2 + MiniMap.MAP_FRAME_DISTANCE, this.miniMapDrawAreaY + this.cursorY - ImageUI.minimapCursors[num11].getHeight() / 2 + MiniMap.MAP_FRAME_DISTANCE);
				}
				else
				{
					ImageUI.minimapCursors[num11].draw(g, this.miniMapDrawAreaX + this.cursorX - ImageUI.minimapCursors[num11].getWidth() / 2 + MiniMap.MAP_FRAME_DISTANCE, this.miniMapDrawAreaY + this.cursorY - ImageUI.minimapCursors[num11].getHeight() / 2 + MiniMap.MAP_FRAME_DISTANCE);
				}
				// Flip is reset before the frame is drawn. The frame goes on last, over the map
				// and markers.
				g.setFlipMode(0);
				ImageUI.minimapFrame.draw(g, 0, 0);
				g.clearClip();
				g.setOrigin(0, 0);
			}
		}
	}
}
