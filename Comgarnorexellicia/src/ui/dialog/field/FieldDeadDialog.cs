/*
 * Shows the menu offered after the player dies on the field, with three rows: do nothing, warp
 * back to a save or start point, or accept a pending resurrection. create builds the cursor and
 * pen icon and removes the player's summoned monsters, so it must run before control and draw. The
 * warp path and the resurrection path each rewrite the player's HP, condition and action, then
 * queue the new values on fieldScene.periodicConnect.
 */
namespace com.garnorex.ellicia.ui.dialog.@field
{

	using Footstep = com.garnorex.ellicia.character.log.Footstep;
	using Buff = com.garnorex.ellicia.buff.Buff;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using MasterBuff = com.garnorex.ellicia.master.MasterBuff;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
	using Font = com.tordetra.ui.Font;
	using Graphics = com.tordetra.ui.Graphics;

	public class FieldDeadDialog : DialogBoxJob
	{
		private FieldScene fieldScene;


		private QuillPen cursorIcon;
		private MenuCursor cursor;

		/// <summary>
		/// Cursor indices, in the same order as the rows draw paints from top to bottom; NUM is the
		/// row count handed to the cursor.
		/// </summary>
		private const int RETURN_TO_GAME = 0;
		private const int GO_TO_SAVEPOINT = 1;
		private const int RESURRECTION = 2;
		private const int NUM = 3;


		public FieldDeadDialog(FieldScene fs) : base()
		{

			fieldScene = fs;
		}

		public virtual void create()
		{
			cursor = new MenuCursor();
			cursor.menuListNum = NUM;

			cursorIcon = new QuillPen();
			cursorIcon.create();


			fieldScene.pc.deleteAllSummonedMonster(fieldScene);
		}

		public override void createImage()
		{




			isCreateImage = false;
		}

		public override void dispose()
		{
			cursorIcon.dispose();
			cursorIcon = null;
		}
		public override void disposeImage()
		{



			isCreateImage = true;
		}

		/// <summary>
		/// In a fort battle the battle's own start point is used. Otherwise the save point becomes
		/// both the field to load and PLAYER_POSITION. The footstep is built from PLAYER_POSITION
		/// afterwards in either case, so in the fort battle branch it carries whatever
		/// PLAYER_POSITION holds after warpToStartPoint.
		/// </summary>
		private void goToSavePoint()
		{
			fieldScene.pc.action = null;

			//クリスタルバトル
			if (fieldScene.fieldFortBattle.isActive)
			{
				fieldScene.fieldFortBattle.warpToStartPoint();
			}
			else
			{
				fieldScene.reservedMasterFieldId = FieldData.PLAYER_SAVE_POINT.masterFieldId;
				//フィールドデータの方でやっているので同じように変更する
				FieldData.PLAYER_POSITION.mstFieldId = FieldData.PLAYER_SAVE_POINT.masterFieldId;
				FieldData.PLAYER_POSITION.x = FieldData.PLAYER_SAVE_POINT.position.getX();
				FieldData.PLAYER_POSITION.y = FieldData.PLAYER_SAVE_POINT.position.getY();
				FieldData.PLAYER_POSITION.z = FieldData.PLAYER_SAVE_POINT.position.getZ();

			}
			//改めて足跡のログを送る => バグ表示の修正のためこれを入れないと再起動した時にバグ表示になる
			Footstep footstep = new Footstep();
			footstep.x = FieldData.PLAYER_POSITION.x;
			footstep.y = FieldData.PLAYER_POSITION.y;
			footstep.z = FieldData.PLAYER_POSITION.z;
			footstep.degree = FieldData.PLAYER_POSITION.degree;
			footstep.isWarp = true;
			fieldScene.periodicConnect.playerSavePosition.setFieldChange(footstep);
			fieldScene.periodicConnect.playerSummonPositionSet.setFieldChange(footstep);

			// HP becomes a tenth of max by integer division, but never less than 1: max 95 gives
			// 9, and max 5 gives 0, which is raised to 1.
			fieldScene.pc.statusNow.hp = fieldScene.pc.statusMax.hp / 10;
			if (1 > fieldScene.pc.statusNow.hp)
			{
				fieldScene.pc.statusNow.hp = 1;
			}

			// SP is only ever raised, never lowered: with max 200 the floor is 20, so a current 12
			// becomes 20 while a current 35 stays 35.
			int sp = fieldScene.pc.statusMax.sp / 10;
			if (fieldScene.pc.statusNow.sp < sp)
			{
				fieldScene.pc.statusNow.sp = sp;
			}
			fieldScene.periodicConnect.playerStatusSet.set(fieldScene.pc.statusNow);
			fieldScene.pc.condition = 1;
			fieldScene.periodicConnect.playerConditionSet.set(fieldScene.pc.condition);

			fieldScene.pc.resurrectionData = null;
		}

		/// <summary>
		/// Restores HP to full and resets action and condition; SP is not touched here.
		/// </summary>
		private void recoverHPSPActionCondition()
		{
			fieldScene.pc.action = null;

			fieldScene.pc.statusNow.hp = fieldScene.pc.statusMax.hp;
			fieldScene.periodicConnect.playerStatusSet.set(fieldScene.pc.statusNow);
			fieldScene.pc.condition = 1;
			fieldScene.periodicConnect.playerConditionSet.set(fieldScene.pc.condition);
		}

		private void resurrection()
		{
			recoverHPSPActionCondition();

			// A buffId of 0 means there is no buff. Any other id is looked up at index buffId - 1,
			// so buffId 1 maps to entry 0.
			if (0 != fieldScene.pc.resurrectionData.buffId)
			{
				MasterBuff mb = MasterData.MASTER_BUFFS[fieldScene.pc.resurrectionData.buffId - 1];
				// The buff is applied only when the draw from nextInt(100) is below mb.odds, so
				// odds act as a chance out of 100: odds 30 succeed for draws 0 to 29.
				int p = GameThread.random.nextInt(100);
				if (p < mb.odds)
				{
					Buff b = new Buff();
					b.id = fieldScene.pc.resurrectionData.buffId;
					b.scale = fieldScene.pc.resurrectionData.scale;
					b.isDelete = false;
					fieldScene.periodicConnect.playerBuffSet.set(b);
				}
			}

			fieldScene.pc.resurrectionData = null;
		}

		public override void control()
		{
			SmartphoneUIFlag.show(1);
			// With this flag set, the dialog closes before any key handling, and draw paints
			// nothing.
			if (fieldScene.pc.closeDeadDialogAbsolutely)
			{
				// 復活する場合
				isActive = false;
				return;
			}

			// The first frame after activation only sets isKeyFlg, so keys are first read on the
			// following frame.
			if (!isKeyFlg)
			{
				isKeyFlg = true;
				return;
			}

			if (Key.isKeyPush(20))
			{

				if (cursor.point == RETURN_TO_GAME)
				{
					isActive = false;
				}
				else if (GO_TO_SAVEPOINT == cursor.point)
				{
					goToSavePoint();

					isActive = false;
				}
				else if (RESURRECTION == cursor.point)
				{
					// Without resurrectionData, confirming on this row does nothing and the dialog
					// stays open.
					if (fieldScene.pc.resurrectionData != null)
					{
						resurrection();

						isActive = false;
					}
				}


			}
			else if (Key.isKeyPush(32))
			{
				isActive = false;

			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				cursor.upLoop();
				if (cursorIcon != null)
				{
					cursorIcon.change();
				}

			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				cursor.downLoop();
				if (cursorIcon != null)
				{
					cursorIcon.change();
				}
			}



			if (cursorIcon != null)
			{
				cursorIcon.nextImage();
			}
		}

		public override void draw(Graphics g)
		{
			if (fieldScene.pc.closeDeadDialogAbsolutely)
			{
				return;
			}





			ImageParchment.drawParchment(g, 60, 124, 5, 3);

			g.setColor(Graphics.getColorOfRGB(48, 28, 7));

			g.fillRect(74, 137, 92, 14);
			g.fillRect(74, 153, 92, 14);
			g.fillRect(74, 169, 92, 14);

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("何もしない", 75, 138 + Font.getDefaultFont().getAscent());

			string str;
			if (fieldScene.fieldFortBattle.isActive)
			{
				str = "ｽﾀｰﾄﾎﾟｲﾝﾄに戻る";
			}
			else
			{
				str = "復活ﾎﾟｲﾝﾄに戻る";
			}
			g.drawString(str, 75, 154 + Font.getDefaultFont().getAscent());

			// The last label turns grey under the same condition that makes control ignore that
			// row.
			if (fieldScene.pc.resurrectionData == null)
			{
				g.setColor(Graphics.getColorOfRGB(180, 180, 180));
			}
			g.drawString("蘇生を受ける", 75, 170 + Font.getDefaultFont().getAscent());


			if (cursorIcon != null)
			{
				// The icon's y is 128 + 16 * point, so row 2 gives 160.
				cursorIcon.drawMoveImage(g, 51, 128 + 16 * cursor.point);
			}

		}

		public virtual void close()
		{
			isActive = false;
		}


	}

}
