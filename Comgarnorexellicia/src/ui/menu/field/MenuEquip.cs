/*
 * Shared base for the equipment screens. Its draw paints a menu background scaled to cover the UI
 * area, a 3D preview of the player character turned by degree, a stat panel comparing current and
 * candidate values, and a caption area. Subclasses add their own content through drawOriginal, and
 * drawPanelContent draws an equipment or avatar slot list with the description of the item under
 * the cursor. create must run before any drawing, because it builds the cursor, the stat arrays,
 * the quill cursor icon and the preview camera. The preview motion is static: drawPC builds it
 * lazily, all instances share it, and dispose releases it.
 */
namespace com.garnorex.ellicia.ui.menu.field
{
	using System;
	using PCModel = com.garnorex.ellicia.character.model.PCModel;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Camera = com.garnorex.ellicia.camera.Camera;
	using Shadow = com.garnorex.ellicia.character.Shadow;
	using SimpleMotion = com.garnorex.ellicia.character.motion.SimpleMotion;
	using Motion = com.garnorex.ellicia.character.motion.Motion;
	using MotionConfig = com.garnorex.ellicia.config.MotionConfig;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
	using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
	using ImageFrameCursor = com.garnorex.ellicia.ui.image.ImageFrameCursor;
	using Graphics = com.tordetra.ui.Graphics;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using Font = com.tordetra.ui.Font;
	using Image = com.tordetra.ui.Image;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;
	using Transform = com.tordetra.ui.util3d.Transform;

	public abstract class MenuEquip : MenuJob
	{
		/// <summary>
		/// Called at the end of draw, after the shared panels, so subclass output lies on top of
		/// them.
		/// </summary>
		public abstract void drawOriginal(Graphics g);
		/// <summary>
		/// Indices into equipParamNames, parameter and parameterNew when the stat panel shows
		/// equipment values.
		/// </summary>
		protected static int EQUIP_PARAM_ATK = 0;
		protected static int EQUIP_PARAM_MATK = 1;
		protected static int EQUIP_PARAM_DEF = 2;
		protected static int EQUIP_PARAM_MDEF = 3;
		private String[] equipParamNames = new String[] {"ATK", "MATK", "DEF", "MDEF"};
		/// <summary>
		/// Avatar stat indices reuse the same parameter and parameterNew arrays, so those arrays
		/// need six entries.
		/// </summary>
		protected static int AVATAR_PARAM_STR = 0;
		protected static int AVATAR_PARAM_DEX = 1;
		protected static int AVATAR_PARAM_INT = 2;
		protected static int AVATAR_PARAM_VIT = 3;
		protected static int AVATAR_PARAM_AGI = 4;
		protected static int AVATAR_PARAM_LUK = 5;
		private String[] avatarParamNames = new String[] {"STR", "DEX", "INT", "VIT", "AGI", "LUK"};

		protected com.garnorex.ellicia.framework.scene.FieldScene fieldScene;

		//
		// パネルパラメータ
		//
		// 装備
		protected int equipPanelX = 92;
		protected int equipPanelY = 35;

		// 装飾
		protected int avatarPanelX = 152;
		protected int avatarPanelY = 41;

		// パラメータ
		protected int parameterPanelX = 12;
		protected int parameterPanelY = 219;
		/// <summary>
		/// Current values shown in the stat panel, allocated in create but filled elsewhere.
		/// </summary>
		protected int[] parameter;
		/// <summary>
		/// Candidate values; the panel shows parameterNew minus parameter as the change, e.g. 12
		/// and 15 gives (+3).
		/// </summary>
		protected int[] parameterNew;
		/// <summary>
		/// Left edge of the caption panel, which stays 0 unless a subclass sets it.
		/// </summary>
		protected int captionPanelX;
		protected int captionPanelY = 272;
		/// <summary>
		/// Description text wraps onto at most three lines, 14 pixels apart, starting 12,5 inside
		/// the caption panel.
		/// </summary>
		private int captionLineNum = 3;
		private int captionX = 12;
		private int captionY = 5;
		private int captionDistanceH = 14;

		// 色！
		protected int colorTitle = Graphics.getColorOfRGB(255, 255, 255);
		private int colorBackBlackAlpha = Graphics.getColorOfRGB(0, 0, 0, 120);
		protected int colorEquipNameBack = Graphics.getColorOfRGB(48, 28, 7);
		protected int colorEquipNameBackClick = Graphics.getColorOfRGB(131, 119, 106);
		protected int colorEquipName = Graphics.getColorOfRGB(255, 255, 255);
		protected int colorNowEquipName = Graphics.getColorOfRGB(255, 255, 128);
		protected int colorNotEquipName = Graphics.getColorOfRGB(180, 180, 180);
		private int colorCaption = Graphics.getColorOfRGB(255, 255, 255);

		//
		// 表示にかかわるパラメータ
		//
		public sbyte[] equipSlotNums = new sbyte[] {PCModel.EQUIPMENT_SLOT_HEAD, PCModel.EQUIPMENT_SLOT_BODY, PCModel.EQUIPMENT_SLOT_LEGS, PCModel.EQUIPMENT_SLOT_RIGHT_HAND, PCModel.EQUIPMENT_SLOT_LEFT_HAND, PCModel.EQUIPMENT_SLOT_MAGIC_ITEM, PCModel.EQUIPMENT_SLOT_DECORATION, PCModel.EQUIPMENT_SLOT_TREASURE};
		public sbyte[] equipChangePage = new sbyte[] {FieldMenuEquipChange.MENU_EQUIP_HEAD, FieldMenuEquipChange.MENU_EQUIP_BODY, FieldMenuEquipChange.MENU_EQUIP_LEGS, FieldMenuEquipChange.MENU_EQUIP_RIGHT, FieldMenuEquipChange.MENU_EQUIP_LEFT, FieldMenuEquipChange.MENU_EQUIP_MAGIC_ITEM, FieldMenuEquipChange.MENU_EQUIP_DECORATION, FieldMenuEquipChange.MENU_EQUIP_TREASURE};
		public sbyte[] avatarSlotNums = new sbyte[] {PCModel.EQUIPMENT_SLOT_HEAD, PCModel.EQUIPMENT_SLOT_BODY, PCModel.EQUIPMENT_SLOT_LEGS};
		public sbyte[] avatarChangePage = new sbyte[] {FieldMenuEquipChange.MENU_AVATAR_HEAD, FieldMenuEquipChange.MENU_AVATAR_BODY, FieldMenuEquipChange.MENU_AVATAR_LEGS};
		private bool flag0 = true;
		private bool flag1 = true;
		private bool flag2 = true;
		private bool flag3 = true;
		private bool flag4 = true;
		private bool flag5;
		private bool flag51;
		private bool flag52;
		private bool flag6;

		//
		// 操作にかかわるパラメータ
		//
		protected QuillPen cursorIcon;
		protected MenuCursor cursor;
		/// <summary>
		/// When true, the cursor row of the focused panel uses the pushed icon and lighter bar, and
		/// the quill is drawn still instead of moving.
		/// </summary>
		protected bool isCursorPush;

		//
		// 画像
		//
		public ImageUI[][] imgEquipIcons = new ImageUI[][] {new ImageUI[] {ImageUI.equipIconHead, ImageUI.equipIconBody, ImageUI.equipIconLegs, ImageUI.equipIconRightHand, ImageUI.equipIconLeftHand, ImageUI.equipIconAccessory, ImageUI.equipIconDecoration, ImageUI.equipIconTreasure}, new ImageUI[] {ImageUI.equipIconHeadPush, ImageUI.equipIconBodyPush, ImageUI.equipIconLegsPush, ImageUI.equipIconRightHandPush, ImageUI.equipIconLeftHandPush, ImageUI.equipIconAccessoryPush, ImageUI.equipIconDecorationPush, ImageUI.equipIconTreasurePush}};

		//
		// 3D描画
		//
		private static com.garnorex.ellicia.character.motion.SimpleMotion motion = null;
		private com.garnorex.ellicia.camera.Camera camera;
		private com.tordetra.ui.util3d.Vector3D position;
		private com.tordetra.ui.util3d.Transform transform;
		/// <summary>
		/// Turn of the preview about the Y axis in degrees; drawPC converts it to radians.
		/// </summary>
		protected float degree;

		public MenuEquip(FieldScene fs)
		{
			// Only the scene is stored here; everything else is allocated in create.
			this.fieldScene = fs;
			this.degree = 0;
		}

		public override void create()
		{
			this.cursor = new MenuCursor();

			// Both arrays get the length of the longer name list so one pair serves both layouts;
			// with 4 and 6 names they get 6 entries.
			if (this.equipParamNames.Length > this.avatarParamNames.Length)
			{
				this.parameter = new int[this.equipParamNames.Length];
				this.parameterNew = new int[this.equipParamNames.Length];
			}
			else
			{
				this.parameter = new int[this.avatarParamNames.Length];
				this.parameterNew = new int[this.avatarParamNames.Length];
			}
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();

			// drawPC depends on the camera, position and transform built here.
			initDrawPCSetting();
		}

		private void initDrawPCSetting()
		{
			this.position = new Vector3D(0.0f, 0.0f, 0.0f);
			this.camera = new com.garnorex.ellicia.camera.Camera();
			// The camera sits 3.5 units in front of the point it looks at, both shifted by 0.75 in
			// x, so the figure at the origin is framed left of centre.
			this.camera.position.set(0.75f, 0.55f, 3.50f);
			this.camera.lookAt.set(0.75f, 0.55f, 0.00f);
			this.camera.createViewMatrix();
			this.transform = new Transform();
		}

		/// <summary>
		/// Releases only the cursor icon, the camera and the shared motion; position and transform
		/// are kept.
		/// </summary>
		public override void dispose()
		{
			this.cursorIcon.dispose();
			this.cursorIcon = null;

			this.camera = null;

			// The null check lets dispose run before any preview was drawn or after another
			// instance already released the motion.
			if (motion != null)
			{
				motion.dispose();
				motion = null;
			}
		}

		/// <summary>
		/// Draws the player figure with the preview camera, then restores the field camera's view
		/// transform so later 3D drawing in the scene uses the normal view.
		/// </summary>
		public void drawPC(Graphics3D g3d)
		{
			if (motion == null)
			{
				if (this.fieldScene.pc.sex == com.garnorex.ellicia.character.CharacterBase.SEX_MALE)
				{
					motion = new SimpleMotion(MotionConfig.MALE_MOTION, new Integer(0));
				}
				else
				{
					motion = new SimpleMotion(MotionConfig.FEMALE_MOTION, new Integer(0));
				}
				motion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.wait);
			}
			// Called on every draw, not only when the motion is first built.
			motion.create(RefBase.PRIORITY_PC);

			PCModel pcm = (PCModel)this.fieldScene.pc.model;


			// While the model reports LOD or the motion is not created, nothing advances and
			// nothing is drawn.
			if (!pcm.isLOD() && motion.isCreatedAT())
			{
				// Advances the animation by elapsed seconds times the animation rate.
				motion.frame += Ellicia.gameThread.elapseTimeBySec * Motion.MTRA_ANIMATION_RATE;
				float max = motion.getActiveMaxFrame();
				// Wraps the frame back into the action's length, e.g. max 30 and frame 65 ends at
				// 5; the max != 0 test keeps an empty action from looping forever.
				while (motion.frame > max && max != 0)
				{
					motion.frame -= max;
				}

				motion.setMotion(pcm.getFigure());

				g3d.setPerspectiveView(1, 600, 45);
				g3d.setTransform(this.camera.viewTransform);

				//====
				this.transform.setIdentity();
				this.transform.translate(this.position);
				this.transform.rotate(0, 1, 0, this.degree * (float)Math.PI / 180.0f);
				this.transform.scale(this.fieldScene.pc.scale, this.fieldScene.pc.scale, this.fieldScene.pc.scale);

				pcm.setTextures();

				// The shadow is rendered before the figure, at the same position.
				Shadow.getInstance().render(g3d, position, 1);
				g3d.renderObject3D(pcm.getFigure(), this.transform);

				g3d.flushBuffer();
				g3d.setTransform(this.fieldScene.fieldCamera.viewTransform);
			}
		}

		/// <summary>
		/// Order matters: background, then the 3D preview, then the 2D panels over it, then
		/// subclass content, with the loading icon last.
		/// </summary>
		public override void draw(Graphics g)
		{
			Image mbsImg;
			mbsImg = Tools_common.imgMenuBack;
			GLRenderState.Enable2D();
			Sprite grp = new Sprite(-1);
			grp.setCoordinateSystem(GLView1.coordinateSystemUi);
			grp.setTexture(TextureManager.mTextureData[mbsImg.mTextureNum]);
			grp.setGetBitmapArea(0, 0, mbsImg.getWidth(), mbsImg.getHeight());
			// The larger ratio is used so the image covers the whole UI area and crops the other
			// axis; e.g. a 240x320 UI and a 240x240 image give nx 1 and ny 1.33, so the image is
			// drawn 320x320 at dx -40, dy 0.
			float nx = GLView1.coordinateSystemUi.mWidth / ((float)mbsImg.getWidth());
			float ny = GLView1.coordinateSystemUi.mHeight / ((float)mbsImg.getHeight());
			float n;
			if (nx > ny)
			{
				n = nx;
			}
			else
			{
				n = ny;
			}
			int dw = (int)(mbsImg.getWidth() * n);
			int dh = (int)(mbsImg.getHeight() * n);
			grp.setBitmapDrawSize(dw, dh);
			int dx = GLView1.coordinateSystemUi.getCenterX() - dw / 2;
			int dy = GLView1.coordinateSystemUi.getCenterY() - dh / 2;
			grp.setAntialias(true);
			grp.setColor(255, 255, 255, mbsImg.mAlpha);
			grp.setDraw(dx, dy);
			grp.draw();
			grp = null;
			GLRenderState.Disable2D();
			// The Graphics passed in must be a Graphics3D, or this cast throws.
			drawPC((Graphics3D)g);


			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(this.colorBackBlackAlpha);
			// The translucent black fill sits one pixel inside the 216x48 corner frame drawn next.
			g.fillRect(this.parameterPanelX + 1, this.parameterPanelY + 1, 214, 46);
			ImagePanel.drawCorner(g, this.parameterPanelX, this.parameterPanelY, 216, 48, ImageUI.panelCornerOriginal);
			ImagePanel.drawPanel(g, this.captionPanelX, this.captionPanelY, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			drawOriginal(g);
			fieldScene.fieldUI.loadIcon.draw(g);
		}

		/// <summary>
		/// Wraps the comment onto at most captionLineNum lines. getLineBreak returns the end of the
		/// line that starts at p, and an unchanged index ends the loop once the text runs out. Text
		/// past the third line is not drawn.
		/// </summary>
		public void draw(Graphics g, String comment)
		{
			int p = 0;
			int line;

			for (int i = 0; i < this.captionLineNum; i++)
			{
				// The line width is 240 minus two font heights; with a 12-pixel font that is 216.
				line = Font.getDefaultFont().getLineBreak(comment, p, comment.Length - p, 240 - Font.getDefaultFont().getHeight() * 2);
				if (p == line)
				{
					break;
				}
				g.setColor(colorCaption);
				g.drawString(ExMethod.substring(comment,p,line),captionPanelX + captionX, captionPanelY + captionY + captionDistanceH * i + Font.getDefaultFont().getAscent());
				p = line;
			}
		}

		/// <summary>
		/// Draws the centred title and then the stat grid: four equipment stats in two columns and
		/// two rows, or six avatar stats in three columns and two rows. With isChange false the
		/// delta is 0, so no bracket is drawn and the value column is 12 pixels wider.
		/// </summary>
		protected void drawParameter(Graphics g, String title, bool isEquip, bool isChange)
		{
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			// Centred on parameterPanelX + 108, half the 216-wide panel.
			g.drawString(title, this.parameterPanelX + 108 - Font.getDefaultFont().getBBoxWidth(title) / 2, this.parameterPanelY + 4 + Font.getDefaultFont().getAscent());
			if (isEquip)
			{
				drawParameter(g, this.equipParamNames[EQUIP_PARAM_ATK], this.parameter[EQUIP_PARAM_ATK], isChange ? this.parameterNew[EQUIP_PARAM_ATK] - this.parameter[EQUIP_PARAM_ATK] : 0, this.parameterPanelX + 12, this.parameterPanelY + 18, isChange ? 56 : 68);
				drawParameter(g, this.equipParamNames[EQUIP_PARAM_MATK], this.parameter[EQUIP_PARAM_MATK], isChange ? this.parameterNew[EQUIP_PARAM_MATK] - this.parameter[EQUIP_PARAM_MATK] : 0, this.parameterPanelX + 12, this.parameterPanelY + 32, isChange ? 56 : 68);
				drawParameter(g, this.equipParamNames[EQUIP_PARAM_DEF], this.parameter[EQUIP_PARAM_DEF], isChange ? this.parameterNew[EQUIP_PARAM_DEF] - this.parameter[EQUIP_PARAM_DEF] : 0, this.parameterPanelX + 114, this.parameterPanelY + 18, isChange ? 56 : 68);
				drawParameter(g, this.equipParamNames[EQUIP_PARAM_MDEF], this.parameter[EQUIP_PARAM_MDEF], isChange ? this.parameterNew[EQUIP_PARAM_MDEF] - this.parameter[EQUIP_PARAM_MDEF] : 0, this.parameterPanelX + 114, this.parameterPanelY + 32, isChange ? 56 : 68);
			}
			else
			{
				drawParameter(g, this.avatarParamNames[AVATAR_PARAM_STR], this.parameter[AVATAR_PARAM_STR], isChange ? this.parameterNew[AVATAR_PARAM_STR] - this.parameter[AVATAR_PARAM_STR] : 0, this.parameterPanelX + 11, this.parameterPanelY + 18, isChange ? 33 : 45);
				drawParameter(g, this.avatarParamNames[AVATAR_PARAM_DEX], this.parameter[AVATAR_PARAM_DEX], isChange ? this.parameterNew[AVATAR_PARAM_DEX] - this.parameter[AVATAR_PARAM_DEX] : 0, this.parameterPanelX + 78, this.parameterPanelY + 18, isChange ? 33 : 45);
				drawParameter(g, this.avatarParamNames[AVATAR_PARAM_INT], this.parameter[AVATAR_PARAM_INT], isChange ? this.parameterNew[AVATAR_PARAM_INT] - this.parameter[AVATAR_PARAM_INT] : 0, this.parameterPanelX + 145, this.parameterPanelY + 18, isChange ? 33 : 45);
				drawParameter(g, this.avatarParamNames[AVATAR_PARAM_VIT], this.parameter[AVATAR_PARAM_VIT], isChange ? this.parameterNew[AVATAR_PARAM_VIT] - this.parameter[AVATAR_PARAM_VIT] : 0, this.parameterPanelX + 11, this.parameterPanelY + 32, isChange ? 33 : 45);
				drawParameter(g, this.avatarParamNames[AVATAR_PARAM_AGI], this.parameter[AVATAR_PARAM_AGI], isChange ? this.parameterNew[AVATAR_PARAM_AGI] - this.parameter[AVATAR_PARAM_AGI] : 0, this.parameterPanelX + 78, this.parameterPanelY + 32, isChange ? 33 : 45);
				drawParameter(g, this.avatarParamNames[AVATAR_PARAM_LUK], this.parameter[AVATAR_PARAM_LUK], isChange ? this.parameterNew[AVATAR_PARAM_LUK] - this.parameter[AVATAR_PARAM_LUK] : 0, this.parameterPanelX + 145, this.parameterPanelY + 32, isChange ? 33 : 45);
			}
		}
		/// <summary>
		/// The name is left-aligned at x, the value right-aligned to x + w, and a non-zero delta
		/// follows at x + w; e.g. value 15 with delta 3 draws 15 (+3), and delta -2 draws (-2)
		/// because the number supplies the minus sign.
		/// </summary>
		private void drawParameter(Graphics g, String name, int param, int delta, int x, int y, int w)
		{
			g.drawString(name, x, y + Font.getDefaultFont().getAscent());
			g.drawString("" + param, x + w - Font.getDefaultFont().getBBoxWidth("" + param), y + Font.getDefaultFont().getAscent());
			if (delta > 0)
			{
				g.drawString("(+" + delta + ")", x + w, y + Font.getDefaultFont().getAscent());
			}
			else if (delta < 0)
			{
				g.drawString("(" + delta + ")", x + w, y + Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Draws one slot list on a parchment: eight equipment rows or three avatar rows, 19 pixels
		/// apart. The quill cursor and the description of the item under it are added only when
		/// this panel has focus.
		/// </summary>
		public void drawPanelContent(Graphics g, bool isEquip, bool isCurrentPanel)
		{
			com.garnorex.ellicia.item.Item[] items;
			sbyte[] slotNums;
			if (isEquip)
			{
				// items is indexed by row, so the returned array must have at least as many
				// entries as slotNums.
				items = ((PCModel)(this.fieldScene.pc.model)).getEquipments();
				slotNums = this.equipSlotNums;
				ImageParchment.drawParchment(g, this.equipPanelX, this.equipPanelY, 6, 7);
			}
			else
			{
				items = ((PCModel)(this.fieldScene.pc.model)).getAvatars();
				slotNums = this.avatarSlotNums;
				ImageParchment.drawParchment(g, this.avatarPanelX, this.avatarPanelY, 6, 3);
			}

			int panelSX;
			int panelSY;
			if (isEquip)
			{
				panelSX = this.equipPanelX;
				panelSY = this.equipPanelY;
			}
			else
			{
				panelSX = this.avatarPanelX;
				panelSY = this.avatarPanelY;
			}
			// 名前
			for (int i = 0; i < slotNums.Length; i++)
			{
				ImageUI image;
				// Only the focused panel shows the pushed state, and only on the cursor row.
				if (i == this.cursor.point && this.isCursorPush && isCurrentPanel)
				{
					image = this.imgEquipIcons[1][slotNums[i] - 1];
					g.setColor(this.colorEquipNameBackClick);
				}
				else
				{
					image = this.imgEquipIcons[0][slotNums[i] - 1];
					g.setColor(this.colorEquipNameBack);
				}
				image.draw(g, panelSX + 5, panelSY + 10 + 19 * i);
				g.fillRect(panelSX + 21, panelSY + 10 + 19 * i, 118, 16);

				// An empty slot keeps its bar but shows no name.
				if (items[i] != null)
				{
					g.setColor(this.colorEquipName);
					g.drawString(items[i].getName(), panelSX + 22, panelSY + 12 + 19 * i + Font.getDefaultFont().getAscent());
				}
			}

			// カーソル
			if (isCurrentPanel)
			{
				if (this.isCursorPush)
				{
					this.cursorIcon.drawImage(g, panelSX - 5, panelSY + 1 + 19 * cursor.point);
				}
				else
				{
					this.cursorIcon.drawMoveImage(g, panelSX - 12, panelSY - 2 + 19 * cursor.point);
				}
			}

			// 解説文
			if (isCurrentPanel && items[cursor.point] != null)
			{
				draw(g, items[cursor.point].getMaster().getComment());
			}
		}
	}
}
