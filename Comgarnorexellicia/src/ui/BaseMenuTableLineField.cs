/*
 * Draws one labelled line of a menu table and moves a shared cursor down. Draw paints the label
 * left of sm_Xpos, then picks the text's x from the BOX flags. It may fill a black box, draws the
 * text placed by the ANCHOR flags, saves that spot for GetFieldPos, and moves sm_Ypos down.
 * sm_Xpos, sm_Ypos and sm_MaxLabelWidth are static and shared by every line, so Init must run on
 * all lines before drawing. Update only measures.
 */
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui
{
	public class BaseMenuTableLineField : TableField
	{
		/// <summary>
		/// Flags are combined with bitwise OR; NORMAL has the same value as NON.
		/// </summary>
		public enum DRAW_TYPE_MASK
		{
			NON = 0,
			NORMAL = NON,
			FILL = 1,
			ANCHOR_LEFT = 2,
			ANCHOR_CENTER = 4,
			ANCHOR_RIGHT = 8,
			EXTEND_COLUMNS = 16,
			BOX_CENTER = 32,
			BOX_RIGHT = 64,
			NO_CURSOR = 128,
		}

		/// <summary>
		/// Widest label seen by isMax_LabelWidth, including its 8-pixel margin; it only ever grows.
		/// </summary>
		public static int sm_MaxLabelWidth;

		public static int sm_Ypos = 0;

		public static int sm_Xpos = 0;


		public string m_Label;

		public bool m_BackEnable;

		public BaseMenuTableLineField.DRAW_TYPE_MASK m_DrawType;

		protected int m_NonFill_TextColor;

		protected const int MINI_SPACE = 8;
		protected const int LINE_SPACE = 8;

		public BaseMenuTableLineField(string str)
			: this()
		{
			text = str;
		}

		public BaseMenuTableLineField()
		{
			m_BackEnable = false;
			m_Label = null;
			m_DrawType = DRAW_TYPE_MASK.ANCHOR_CENTER;
			m_NonFill_TextColor = Graphics.getColorOfRGB(0, 0, 0);
		}

		public virtual void Draw(Graphics g)
		{
			DrawLabel(g);
			if (text != null)
			{
				int x = CalculationX(m_DrawType, text, sm_Xpos);
				// The fill paints black, so the text color is set only after Fill returns.
				if ((m_DrawType & DRAW_TYPE_MASK.FILL) == DRAW_TYPE_MASK.FILL)
				{
					Fill(g, x, sm_Ypos, getPixcelLength(text), getPixcelHeight());
					g.setColor(textColor);
				}
				else
				{
					g.setColor(m_NonFill_TextColor);
				}
				DrawString(g, m_DrawType, text, getPixcelLength(text), x, sm_Ypos);
				SaveFieldLinePos(x, sm_Ypos);
				// The cursor moves only when there is text, so a line with just a label does not
				// advance.
				sm_Ypos += getPixcelHeight() + LINE_SPACE;
			}
		}

		public virtual void Init()
		{
			isMax_LabelWidth();
		}

		public virtual FieldSize Update()
		{
			FieldSize size = new FieldSize();
			if (text != null)
			{
				size.m_Width += getPixcelLength(text);
			}
			size.m_Height += getPixcelHeight() + LINE_SPACE;
			if (m_Label != null)
			{
				size.m_Width += getPixcelLength(m_Label);
			}
			return size;
		}

		public virtual int GetColumuNum()
		{
			return 1;
		}

		public virtual int[] GetFieldPos()
		{
			int[] pos = new int[2];
			pos[0] = m_FieldLinePosX;
			pos[1] = m_FieldLinePosY;
			return pos;
		}


		protected static void DrawString(Graphics g, DRAW_TYPE_MASK type, string str, int ColumuWidth, int x, int y)
		{
			// Only the anchor bits are tested, and two anchors together match no case, so nothing
			// is drawn. Each case draws 2 pixels below y.
			switch (type & (DRAW_TYPE_MASK.ANCHOR_RIGHT | DRAW_TYPE_MASK.ANCHOR_CENTER | DRAW_TYPE_MASK.ANCHOR_LEFT))
			{
				case DRAW_TYPE_MASK.ANCHOR_LEFT:
                    g.drawStringTop(str, x, y + 2);
					return;
				case DRAW_TYPE_MASK.ANCHOR_CENTER:
				{
					// With a column width of 100 and a text width of 40, dx is 50 - 20 = 30.
					int dx = ColumuWidth / 2 - getPixcelLength(str) / 2;
                    g.drawStringTop(str, x + dx, y + 2);
					return;
				}
				case DRAW_TYPE_MASK.ANCHOR_RIGHT:
				{
					int dx = ColumuWidth - getPixcelLength(str);
					g.drawStringTop(str, x + dx, y + 2);
					return;
				}
			}
		}

		protected static int CalculationX(DRAW_TYPE_MASK type, string str, int x)
		{
			switch (type & (DRAW_TYPE_MASK.BOX_RIGHT | DRAW_TYPE_MASK.BOX_CENTER))
			{
				case DRAW_TYPE_MASK.BOX_CENTER:
					// Subtracting sm_MaxLabelWidth keeps the text clear of the widest label.
					return x + MenuManager.TableWidth / 2 - 16 - getPixcelLength(str) / 2 - sm_MaxLabelWidth;
				case DRAW_TYPE_MASK.BOX_RIGHT:
					return x + MenuManager.TableWidth - getPixcelLength(str) - LINE_SPACE - 32 - sm_MaxLabelWidth;
				default:
					return x;
			}
		}

		protected virtual void Fill(Graphics g, int x, int y, int w, int h)
		{
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			// The box extends 2 pixels past each side and a third below the text, so a height of
			// 12 becomes 16.
			g.fillRect(x - 2, y, w + 4, h + h / 3);
		}

		protected void DrawLabel(Graphics g)
		{
			if (m_Label != null)
			{
				// The label ends LINE_SPACE pixels left of sm_Xpos.
				g.drawStringTop(m_Label, sm_Xpos - getPixcelLength(m_Label) - LINE_SPACE, sm_Ypos);
			}
		}

		protected static int getPixcelLength(string str)
		{
			return Font.getDefaultFont().getBBoxWidth(str);
		}

		protected void isMax_LabelWidth()
		{
			if (m_Label != null)
			{
				int width = Font.getDefaultFont().getBBoxWidth(m_Label) + 8;
				if (sm_MaxLabelWidth < width)
				{
					sm_MaxLabelWidth = width;
				}
			}
		}

		protected int getPixcelHeight()
		{
			return Font.getDefaultFont().mSize;
		}

		protected void SaveFieldLinePos(int x, int y)
		{
			m_FieldLinePosX = x;
			m_FieldLinePosY = y;
		}

		private int m_FieldLinePosY;

		private int m_FieldLinePosX;
	}
}
