/*
 * Draws the party panels on the field screen: one translucent panel for each occupied slot of
 * FieldData.PARTY.data.members, showing level and name. Members in the same place also get HP/SP
 * bars and status icons. The constructor creates the shared Party object if it does not exist yet.
 * draw uses the panel image that create builds, and dispose releases it. Panels stack downward
 * from a fixed y position, one per slot.
 */
using com.tordetra.io;
using com.tordetra.ui;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.ui.field;
using com.garnorex.ellicia.party;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace party
			{
				using FieldData = com.garnorex.ellicia.data.field.FieldData;
				using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
				using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;
				using HpSp = com.garnorex.ellicia.ui.field.HpSp;
				public class FieldParty
				{
					public static readonly int PANEL_WIDTH = 118;

					public static readonly int PANEL_HEIGHT = 26;

					private static readonly int PANEL_ALPHA = 80;

					private static readonly int FONT_SIZE = 12;

					private com.tordetra.ui.Image mImagePanel;

					public int drawDistance = 21;

					public int drawNameDistance = 24;

					public int drawGaugeW = 112;

					public FieldParty()
					{
						if (null == com.garnorex.ellicia.data.field.FieldData.PARTY)
						{
							com.garnorex.ellicia.data.field.FieldData.PARTY = new com.garnorex.ellicia.party.Party();
						}
					}

					public virtual void create()
					{
						// The panel is PANEL_WIDTH by PANEL_HEIGHT, filled with black at alpha
						// PANEL_ALPHA.
						mImagePanel = ImagePanel.create(PANEL_WIDTH, PANEL_HEIGHT, ImageUI.panelCornerS, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0, PANEL_ALPHA));
					}

					public virtual void dispose()
					{
						if (null != mImagePanel)
						{
							mImagePanel.dispose();
							mImagePanel = null;
						}
					}

					/// <summary>
					/// The frame is drawGaugeW + 2 wide and 7 tall. HP uses rows 1 and 2 and SP
					/// rows 4 and 5, each drawn as a two-tone line, and the unfilled rest of each
					/// gauge is painted black. For example, with drawGaugeW 112, an hp of 50 out of
					/// 200 gives hpWidth 28: 28 pixels are green and the next 84 are black.
					/// </summary>
					public virtual void drawBar(Graphics g, int x, int y, int hp, int maxHp, int sp, int maxSp)
					{
						// Multiplying before dividing keeps precision in integer math.
						int hpWidth = (drawGaugeW * hp) / maxHp;
						int spWidth = (drawGaugeW * sp) / maxSp;
						g.setColor(Graphics.getColorOfRGB(90, 74, 54));
						g.fillRect(x, y, drawGaugeW + 2, 7);
						g.setColor(Graphics.getColorOfRGB(144, 233, 74));
						g.fillRect(x + 1, y + 1, hpWidth, 1);
						g.setColor(Graphics.getColorOfRGB(98, 149, 75));
						g.fillRect(x + 1, y + 2, hpWidth, 1);
						g.setColor(Graphics.getColorOfRGB(66, 236, 255));
						g.fillRect(x + 1, y + 4, spWidth, 1);
						g.setColor(Graphics.getColorOfRGB(74, 143, 166));
						g.fillRect(x + 1, y + 5, spWidth, 1);
						g.setColor(Graphics.getColorOfRGB(0, 0, 0));
						g.fillRect(x + 1 + hpWidth, y + 1, drawGaugeW - hpWidth, 2);
						g.fillRect(x + 1 + spWidth, y + 4, drawGaugeW - spWidth, 2);
					}

					public virtual void draw(Graphics g)
					{
						if (null == com.garnorex.ellicia.data.field.FieldData.PARTY.data)
						{
							return;
						}
						if (null == com.garnorex.ellicia.data.field.FieldData.PARTY.data.members)
						{
							return;
						}
						// Panel coordinates are relative to an origin shifted by the GLView1
						// offsets, and the origin is reset to 0,0 after the loop.
						g.setOrigin(-GLView1.coordinateSystemDocomo.mOffsetX + GLView1.mOffsetLeftDocomo, 0);
						// Walks MAX_PARTY_MEMBER slots, which is the array length Party.merge
						// allocates for members.
						for (int i = 0; i < com.garnorex.ellicia.party.Party.MAX_PARTY_MEMBER; i++)
						{
							com.garnorex.ellicia.party.PartyMember partyMember = com.garnorex.ellicia.data.field.FieldData.PARTY.data.members[i];
							if (null != partyMember)
							{
								int drawX = getPanelDrawX(i);
								int drawY = getPanelDrawY(i);
								g.drawImage(mImagePanel, drawX, drawY);
								drawX += 2;
								drawY += 3;
								HpSp.drawLvAndName(g, partyMember.level, partyMember.name, drawX, drawY);
								// The level-and-name line takes 14 pixels, so the bar sits 17
								// pixels below the panel top.
								drawY += 14;
								if (partyMember.isSamePlace)
								{
									drawBar(g, drawX, drawY, partyMember.hp, partyMember.maxHp, partyMember.sp, partyMember.maxSp);
									partyMember.changeStatus.DrawIcon(g, (drawX + drawGaugeW) + 2, drawY, 7, 7);
									SmartphoneUIFlag.show(52 + i);
								}
								drawY += 10;
								drawY++;
							}
						}
						g.setOrigin(0, 0);
					}

					public static int getPanelDrawX(int member)
					{
						return 0;
					}

					public static int getPanelDrawY(int member)
					{
						// Slot 0 sits at y 69, slot 1 at 96, and slot 4 at 177; the 27-pixel step
						// is one more than PANEL_HEIGHT.
						int y = 69;
						y += member * 27;
						return y;
					}
				}
			}
		}
	}
}
