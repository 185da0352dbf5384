/*
 * Tracks a character's status ailments and which colored buff icons apply, and turns them into
 * movement, attack and skill permissions, a blinking icon and a fog color. The state is rebuilt
 * either from a list of buffs or from a group bitmask. Single groups added through setGroup(sbyte)
 * are also remembered in the isSet fields. The next call to setGroup(int) merges them in once and
 * then clears them, so a one-off group survives exactly one bitmask refresh. DrawIcon is meant to
 * be called every frame and rotates through the active icons.
 */
using com.garnorex.ellicia.buff;
using com.garnorex.ellicia.master;
using com.tordetra.ui;
using com.tordetra.ui.graphics3d;

namespace com.garnorex.ellicia.character.status
{
	public class ChangeStatus
	{
		/// <summary>
		/// Bit positions in isIconFlg, which also give the order in which DrawIcon cycles the
		/// colors; ICON_NUM is the count of colors.
		/// </summary>
		private static sbyte ICON_RED = 0;
		private static sbyte ICON_BLUE = 1;
		private static sbyte ICON_GRAY = 2;
		private static sbyte ICON_WHITE = 3;
		private static sbyte ICON_YELLOW = 4;
		private static sbyte ICON_NUM = 5;
		/// <summary>
		/// One Fog is shared by every instance, so a Fog returned by getFog is changed again by the
		/// next call from any character.
		/// </summary>
		private static Fog fog = new Fog();

		public int atk;
		public int def;
		public int mdef;
		public int hit;
		public int avoid;
		public float moveSpeedScale;

		/// <summary>
		/// Bitmask of active icon colors, one bit per ICON_ constant; for example, red and gray
		/// give 0b00101.
		/// </summary>
		private sbyte isIconFlg;
		private sbyte iconCount;
		/// <summary>
		/// Index of the icon currently shown; -1 means none has been chosen yet, so the first
		/// search starts at red.
		/// </summary>
		private sbyte drawIcon;
		public bool isStun;
		public bool isHold;
		public bool isParalysis;
		public bool isSleep;
		public bool isSilence;
		/// <summary>
		/// Pending flags set by setGroup(sbyte) and consumed by the next setGroup(int).
		/// </summary>
		private sbyte isSetIconFlg;
		private bool isSetStun;
		private bool isSetHold;
		private bool isSetParalysis;
		private bool isSetSleep;

		public ChangeStatus()
		{
			moveSpeedScale = 1f;
			isIconFlg = 0;
			iconCount = 0;
			drawIcon = -1;
			isStun = false;
			isHold = false;
			isParalysis = false;
			isSleep = false;
			isSilence = false;
			isSetIconFlg = 0;
			isSetStun = false;
			isSetHold = false;
			isSetParalysis = false;
			isSetSleep = false;
		}

		/// <summary>
		/// Rebuilds the icon and ailment state from scratch out of the buffs' master data. Icon
		/// bits come from each buff's group and ailments from its type. Any number of buffs may
		/// share a group, and an empty array clears everything. The pending isSet flags are left as
		/// they are.
		/// </summary>
		public void setGroup(Buff[] buffs)
		{
			isIconFlg = 0;
			isStun = false;
			isHold = false;
			isParalysis = false;
			isSleep = false;
			isSilence = false;
			for (int i = 0; i < buffs.Length; i++)
			{
				if (buffs[i].getMstBuff().group == MasterBuff.GROUP_ICON_RED)
				{
					isIconFlg |= (sbyte)(1 << ICON_RED);
				}
				if (buffs[i].getMstBuff().group == MasterBuff.GROUP_ICON_BLUE)
				{
					isIconFlg |= (sbyte)(1 << ICON_BLUE);
				}
				if (buffs[i].getMstBuff().group == MasterBuff.GROUP_ICON_GRAY)
				{
					isIconFlg |= (sbyte)(1 << ICON_GRAY);
				}
				if (buffs[i].getMstBuff().group == MasterBuff.GROUP_ICON_WHITE)
				{
					isIconFlg |= (sbyte)(1 << ICON_WHITE);
				}
				if (buffs[i].getMstBuff().group == MasterBuff.GROUP_ICON_YELLOW)
				{
					isIconFlg |= (sbyte)(1 << ICON_YELLOW);
				}
				if (buffs[i].getMstBuff().type == MasterBuff.TYPE_STUN)
				{
					isStun = true;
				}
				if (buffs[i].getMstBuff().type == MasterBuff.TYPE_HOLD)
				{
					isHold = true;
				}
				if (buffs[i].getMstBuff().type == MasterBuff.TYPE_PARALYSIS)
				{
					isParalysis = true;
				}
				if (buffs[i].getMstBuff().type == MasterBuff.TYPE_SLEEP)
				{
					isSleep = true;
				}
				if (buffs[i].getMstBuff().type == MasterBuff.TYPE_SILENCE)
				{
					isSilence = true;
				}
			}
		}

		/// <summary>
		/// Reads a bitmask in which group g uses bit g-1, because shift binds looser than minus.
		/// For example, a group constant of 3 is tested with 1 &lt;&lt; 2, which is 4. The four fog
		/// groups map to stun, hold, paralysis and sleep. Pending icons and ailments from
		/// setGroup(sbyte) are then ORed in and cleared.
		/// </summary>
		public void setGroup(int group)
		{
			isIconFlg = 0;
			if ((group & (1 << MasterBuff.GROUP_ICON_RED - 1)) != 0)
			{
				isIconFlg |= (sbyte)(1 << ICON_RED);
			}
			if ((group & (1 << MasterBuff.GROUP_ICON_BLUE - 1)) != 0)
			{
				isIconFlg |= (sbyte)(1 << ICON_BLUE);
			}
			if ((group & (1 << MasterBuff.GROUP_ICON_GRAY - 1)) != 0)
			{
				isIconFlg |= (sbyte)(1 << ICON_GRAY);
			}
			if ((group & (1 << MasterBuff.GROUP_ICON_WHITE - 1)) != 0)
			{
				isIconFlg |= (sbyte)(1 << ICON_WHITE);
			}
			if ((group & (1 << MasterBuff.GROUP_ICON_YELLOW - 1)) != 0)
			{
				isIconFlg |= (sbyte)(1 << ICON_YELLOW);
			}
			isStun = (group & (1 << MasterBuff.GROUP_FOG_YELLOW - 1)) != 0;
			isHold = (group & (1 << MasterBuff.GROUP_FOG_GRAY - 1)) != 0;
			isParalysis = (group & (1 << MasterBuff.GROUP_FOG_GREEN - 1)) != 0;
			isSleep = (group & (1 << MasterBuff.GROUP_FOG_AQUA - 1)) != 0;
			isIconFlg |= isSetIconFlg;
			isSetIconFlg = 0;
			if (isSetStun)
			{
				isStun = true;
				isSetStun = false;
			}
			if (isSetHold)
			{
				isHold = true;
				isSetHold = false;
			}
			if (isSetParalysis)
			{
				isParalysis = true;
				isSetParalysis = false;
			}
			if (isSetSleep)
			{
				isSleep = true;
				isSetSleep = false;
			}
		}

		/// <summary>
		/// Adds one group on top of the current state without clearing anything, and records it as
		/// pending so the next setGroup(int) keeps it. A group that matches no constant changes
		/// nothing.
		/// </summary>
		public void setGroup(sbyte group)
		{
			if (group == MasterBuff.GROUP_ICON_RED)
			{
				isIconFlg |= (sbyte)(1 << ICON_RED);
				isSetIconFlg |= (sbyte)(1 << ICON_RED);
			}
			if (group == MasterBuff.GROUP_ICON_BLUE)
			{
				isIconFlg |= (sbyte)(1 << ICON_BLUE);
				isSetIconFlg |= (sbyte)(1 << ICON_BLUE);
			}
			if (group == MasterBuff.GROUP_ICON_GRAY)
			{
				isIconFlg |= (sbyte)(1 << ICON_GRAY);
				isSetIconFlg |= (sbyte)(1 << ICON_GRAY);
			}
			if (group == MasterBuff.GROUP_ICON_WHITE)
			{
				isIconFlg |= (sbyte)(1 << ICON_WHITE);
				isSetIconFlg |= (sbyte)(1 << ICON_WHITE);
			}
			if (group == MasterBuff.GROUP_ICON_YELLOW)
			{
				isIconFlg |= (sbyte)(1 << ICON_YELLOW);
				isSetIconFlg |= (sbyte)(1 << ICON_YELLOW);
			}
			if (group == MasterBuff.GROUP_FOG_YELLOW)
			{
				isStun = isSetStun = true;
			}
			if (group == MasterBuff.GROUP_FOG_GRAY)
			{
				isHold = isSetHold = true;
			}
			if (group == MasterBuff.GROUP_FOG_GREEN)
			{
				isParalysis = isSetParalysis = true;
			}
			if (group == MasterBuff.GROUP_FOG_AQUA)
			{
				isSleep = isSetSleep = true;
			}
		}

		/// <summary>
		/// Movement is blocked by stun, hold, paralysis or sleep.
		/// </summary>
		public bool isMove()
		{
			if (isStun)
			{
				return false;
			}
			if (isHold)
			{
				return false;
			}
			if (isParalysis)
			{
				return false;
			}
			if (isSleep)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Unlike movement, hold does not block attacks.
		/// </summary>
		public bool isAttack()
		{
			if (isStun)
			{
				return false;
			}
			if (isParalysis)
			{
				return false;
			}
			if (isSleep)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Skills are blocked by the same ailments as attacks, plus silence.
		/// </summary>
		public bool isSkill()
		{
			if (isStun)
			{
				return false;
			}
			if (isParalysis)
			{
				return false;
			}
			if (isSleep)
			{
				return false;
			}
			if (isSilence)
			{
				return false;
			}
			return true;
		}

		private bool isIcon(sbyte icon)
		{
			return (isIconFlg & (1 << icon)) != 0;
		}

		/// <summary>
		/// With no icon bits set, it resets the rotation and draws nothing. Otherwise each icon
		/// stays for 5 calls before the search moves on to the next set bit after drawIcon,
		/// wrapping at ICON_NUM. With red and gray set, red shows for calls 1 to 5 and gray for
		/// calls 6 to 10.
		/// </summary>
		public void DrawIcon(Graphics g, int x, int y, int w, int h)
		{
			if (isIconFlg == 0)
			{
				iconCount = 0;
				drawIcon = -1;
				return;
			}
			if (iconCount <= 0)
			{
				iconCount = 5;
				for (int i = 0; i < ICON_NUM; i++)
				{
					sbyte icon = (sbyte)((drawIcon + 1 + i) % ICON_NUM);
					if (isIcon(icon))
					{
						drawIcon = icon;
						break;
					}
				}
			}
			iconCount--;
			// A black rectangle is filled first and the color is filled 1 pixel inside it, which
			// leaves a black border.
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.fillRect(x, y, w, h);
			if (drawIcon == ICON_RED)
			{
				g.setColor(Graphics.getColorOfRGB(255, 70, 70));
			}
			else if (drawIcon == ICON_BLUE)
			{
				g.setColor(Graphics.getColorOfRGB(64, 128, 255));
			}
			else if (drawIcon == ICON_GRAY)
			{
				g.setColor(Graphics.getColorOfRGB(128, 128, 128));
			}
			else if (drawIcon == ICON_WHITE)
			{
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			}
			else if (drawIcon == ICON_YELLOW)
			{
				g.setColor(Graphics.getColorOfRGB(255, 240, 55));
			}
			g.fillRect(x + 1, y + 1, w - 2, h - 2);
		}

		/// <summary>
		/// Priority when several ailments are active is sleep, then paralysis, then hold, then
		/// stun. It returns null when none of these is active; silence has no fog.
		/// </summary>
		public Fog getFog()
		{
			fog.setLinear(0f, 40f);
			if (isSleep)
			{
				fog.setColor(0x80FFFF);
				return fog;
			}
			if (isParalysis)
			{
				fog.setColor(0x32FF32);
				return fog;
			}
			if (isHold)
			{
				fog.setColor(0xAAAAAA);
				return fog;
			}
			if (isStun)
			{
				fog.setColor(0xFFF037);
				return fog;
			}
			return null;
		}
	}
}
