/*
 * Keeps a list of guide arrows built from script data or from saved server data, picks one to
 * follow, and steers a spinning, bobbing 3D arrow from the player's position toward its target.
 * Nodes live in a static singly linked list behind a sentinel head, newest first, and the newest
 * added becomes the active node; a paired node can stand in while the active one is disabled.
 * Update decides which node shows and resolves its aim, walking a field-to-field route when the
 * target lies in another field, and render draws the shared figure with that node's transform.
 * Script adds and monster counts are sent back to the game server as save data. Until create runs,
 * AllEnable stays false, so Update and render do nothing.
 */
using System;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.events;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.util;
using com.tordetra.ui.graphics3d;
using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.character
{
	public class GuideArrow
	{

		/// <summary>
		/// popData starts at -1, meaning no route hop has been taken, which UpdateNavigation reads
		/// as having no pending hop.
		/// </summary>
		private GuideArrow()
		{
			localTransform = new Transform();
			doRoll = true;
			popData = -1;
			position = new Vector3D();
		}

		/// <summary>
		/// True only when a target script name is set and equals the NPC's master script file; any
		/// null gives false. A coordinate target leaves aimScriptName null, so it never matches.
		/// </summary>
		public bool CompScriptName(NonPlayerCharacter chara)
		{
			if (chara == null)
			{
				return false;
			}
			if (chara.master == null)
			{
				return false;
			}
			if (aimScriptName == null)
			{
				return false;
			}
			if (aimScriptName == chara.master.scriptFile)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Falls back to subActiveNode only while activeNode exists but is disabled; with no
		/// activeNode it returns null even if a sub node is set.
		/// </summary>
		public static GuideArrow GetActiveNode()
		{
			if (activeNode == null)
			{
				return null;
			}
			if (activeNode.enable)
			{
				return activeNode;
			}
			if (subActiveNode != null && subActiveNode.enable)
			{
				return subActiveNode;
			}
			return null;
		}

		public static Vector3D GetAimPosition()
		{
			GuideArrow node = GuideArrow.GetActiveNode();
			if (node == null)
			{
				return null;
			}
			return node.aimPosition;
		}

		/// <summary>
		/// Returns -1 when GetActiveNode finds no enabled node, otherwise that node's target field.
		/// </summary>
		public static int GetAimFieldID()
		{
			GuideArrow node = GuideArrow.GetActiveNode();
			if (node == null)
			{
				return -1;
			}
			return node.data.fieldId;
		}

		public static string GetTargetName()
		{
			GuideArrow node = GuideArrow.GetActiveNode();
			if (node == null)
			{
				return null;
			}
			return node.aimScriptName;
		}

		/// <summary>
		/// Adds a node from script data and makes it active. A negative Id is ignored, and a node
		/// with the same Id is replaced, so Ids stay unique in the list.
		/// </summary>
		public static void Add(GuideArrowDataFromScript sData)
		{
			//要素Idが不正
			if (sData.Id < 0)
				return;
			
			//Idが重複している場合、重複分を削除
			if (SearchArrowId(sData.Id) != null)
				GuideArrow.Delete(sData.Id);

			GuideArrow guideArrow = new GuideArrow();
			GuideArrow.activeNode = guideArrow;
			// Standby is requested only when arrows are allowed and shown and the UI is not
			// hidden, the same gates Update uses.
			if (GuideArrow.AllEnable && Configuration.ON == Configuration.getValue(Configuration.ID_SHOW_GUIDE_ARROW) && Configuration.OFF == Configuration.getValue(Configuration.ID_UI_NODRAW))
			{
				MainPlayerCharacter.navi.SetMode_STANBY();
			}
			// Inserting right after the sentinel keeps head.next the newest node.
			guideArrow.next = GuideArrow.head.next;
			GuideArrow.head.next = guideArrow;
			guideArrow.data = sData;
			guideArrow.SetAimTarget();

			// Normal arrows have no condition to parse; delivery and hunting arrows go on to read
			// theirs.
			if (sData.type == 0)
			{
				SaveGuideArrow();
				return;
			}

			guideArrow.processData = new GuidArrowProcessTarget();
			// Tabs and spaces are stripped so the '$'-separated numbers parse, e.g. '101 $ 3'
			// becomes '101$3'.
			string condition = (string)sData.condition.Clone();
			condition = condition.Replace("\t", "");
			condition = condition.Replace(" ", "");
			guideArrow.SetProcessTarget(condition);

			SaveGuideArrow();
		}

		/// <summary>
		/// Rebuilds a node from one saved entry with the same front insertion, but it sends no save
		/// data, leaves the navigator alone and does not reject a negative arrowId.
		/// </summary>
		public static void Add(int fieldid, int arrowId, byte sdata, string str)
		{
			GuideArrow guideArrow = GuideArrow.SearchArrowId(arrowId);
			if (guideArrow != null)
				GuideArrow.Delete(arrowId);

			guideArrow = new GuideArrow();
			GuideArrow.activeNode = guideArrow;
			guideArrow.next = GuideArrow.head.next;
			GuideArrow.head.next = guideArrow;
			guideArrow.data = new GuideArrowDataFromScript(fieldid, arrowId);
			guideArrow.Convert_GuideArrow(sdata, str);
			guideArrow.SetAimTarget();
		}

		//----削除ID、-1で全削除
		public static void Delete(int arrowID)
		{
			//削除
			if (arrowID >= 0)
			{
				// target trails one node behind node so a match is unlinked by relinking its
				// predecessor; only the first match is removed, which is enough while Ids stay
				// unique.
				GuideArrow target = GuideArrow.head;
				for (GuideArrow node = GuideArrow.head.next; node != null; node = node.next)
				{
					if (node.data.Id == arrowID)
					{
						target.next = node.next;

						// When the removed node was active, the newest remaining node takes over,
						// or null when the list is empty.
						if (activeNode.data.Id == arrowID)
						{
							activeNode = null;
							activeNode = head.next;
						}
						return;
					}
					target = target.next;
				}
				return;
			}

			//全削除
			GuideArrow.head.next = null;
			// Clearing canStanby means the first Update after the list refills does not put the
			// navigator into standby.
			activeNode = null;
			GuideArrow.canStanby = false;
			return;
		}

		/// <summary>
		/// Writes at most nine list entries plus one slot for the active node, filled from the
		/// back. Example with A (newest, active), B, C: num counts 3 and grows to 4, A goes to
		/// index 3, then A, B, C fill indexes 2, 1, 0, so the active node appears twice and the
		/// oldest sits at index 0. With more than nine nodes only the nine newest are written.
		/// </summary>
		public static void SaveGuideArrow()
		{
			int num = 0;
			for (GuideArrow node = GuideArrow.head.next; node != null; node = node.next)
			{
				num++;
				if (num == 9)
				{
					break;
				}
			}
			if (num <= 0)
			{
				NetworkThread.gameServerTCPConnector.add(new GuideArrowSaveDataSet());
				return;
			}
			if (activeNode != null)
			{
				num++;
			}
			int[] array = new int[num];
			int[] array2 = new int[num];
			byte[] array3 = new byte[num];
			string[] array4 = new string[num];
			if (activeNode != null)
			{
				num--;
				array[num] = activeNode.data.fieldId;
				array2[num] = activeNode.data.Id;
				// Each entry packs type and processType into one byte and target plus condition
				// into one string.
				activeNode.Convert_SaveData(ref array3[num], ref array4[num]);
			}
			for (GuideArrow node = GuideArrow.head.next; node != null; node = node.next)
			{
				num--;
				array[num] = node.data.fieldId;
				array2[num] = node.data.Id;
				node.Convert_SaveData(ref array3[num], ref array4[num]);
				if (num == 0)
				{
					break;
				}
			}
			NetworkThread.gameServerTCPConnector.add(new GuideArrowSaveDataSet(array, array2, array3, array4));
		}

		/// <summary>
		/// Only queues three requests on the game server connection; the list is not changed here.
		/// </summary>
		public static void LoadGuidArrow()
		{
			NetworkThread.gameServerTCPConnector.add(new GuideArrowSaveDataRequest());
			NetworkThread.gameServerTCPConnector.add(new MasterFieldScriptWarp());
			NetworkThread.gameServerTCPConnector.add(new MasterFieldConnection());
		}

		/// <summary>
		/// Only hunting nodes with parsed conditions are counted, and the list is saved after every
		/// call even when no node matched.
		/// </summary>
		public static void CountUpMonster(int monsterID)
		{
			for (GuideArrow node = GuideArrow.head.next; node != null; node = node.next)
			{
				if (node.processData != null)
				{
					if (node.data.type == 2)
					{
						node.processData.CountDown_HuntNum(monsterID);
					}
				}
			}
			SaveGuideArrow();
		}

		/// <summary>
		/// Drops each node's aim and advances its route one hop, so the next UpdateNavigation
		/// searches again from the new popData.
		/// </summary>
		public static void Reset()
		{
			GuideArrow node = GuideArrow.head.next;
			while (node != null)
			{
				node.aimPosition = null;
				node.Pop();
				node = node.next;
			}
		}

		/// <summary>
		/// Returns 1 or 0 for the first node with this Id and -1 when none has it.
		/// </summary>
		public static int GetEnabel(int ID)
		{
			for (GuideArrow node = GuideArrow.head.next; node != null; node = node.next)
			{
				if (node.data.Id == ID)
				{
					return (node.enable != false) ? 1 : 0;
				}
			}
			return -1;
		}

		/// <summary>
		/// Runs once per tick. roll steps 12 degrees, so a full turn takes 30 calls; sinDouble
		/// steps 0.3 and wraps just below 2π, about 21 calls per bob.
		/// </summary>
		public static void Update()
		{
			//----ナビ許可
			if (!GuideArrow.AllEnable)
			{
				return;
			}
			//----表示状態
			if (Configuration.OFF == Configuration.getValue(Configuration.ID_SHOW_GUIDE_ARROW))
			{
				return;
			}
			if (Configuration.ON == Configuration.getValue(Configuration.ID_UI_NODRAW))
			{
				return;
			}

			roll += 12;
			if (roll >= 360)
			{
				roll %= 360;
			}
			sinDouble += 0.3;
			if (sinDouble > 6.28)
			{
				sinDouble -= 6.28;
			}
			// Recovers an active node after deletions, taking the newest.
			if (activeNode == null)
			{
				GuideArrow.activeNode = GuideArrow.head.next;
			}
			GuideArrow targetNode = GuideArrow.activeNode;
			if (targetNode == null)
			{
				return;
			}
			// The active node's check also re-picks subActiveNode; the sub node is checked with
			// exe false so it cannot overwrite that choice.
			targetNode.CheckProcess();
			bool flg = false;
			int num = targetNode.enable ? 1 : 0;
			if (num == 0)
			{
				if (GuideArrow.subActiveNode == null)
				{
					return;
				}
				targetNode = GuideArrow.subActiveNode;
				targetNode.CheckProcess(false);
				num = (targetNode.enable ? 1 : 0);
				if (num == 0)
				{
					return;
				}
				flg = true;
			}
			// Standby is requested when the shown node switches between active and sub since the
			// last update, but not on the first update after a full delete nor for normal arrows.
			if (GuideArrow.canStanby && flg != GuideArrow.saveActiveFlg && targetNode.data.type != 0)
			{
				MainPlayerCharacter.navi.SetMode_STANBY();
			}
			GuideArrow.canStanby = true;
			GuideArrow.saveActiveFlg = flg;
			// Resetting to the player each update keeps UpdateArrowPosition's offset from piling
			// up.
			targetNode.position.vector3 = fieldScene.pc.position.vector3;
			targetNode.UpdateNavigation();
			if (targetNode.aimPosition != null)
			{
				targetNode.UpdateArrowPosition();
			}
		}

		/// <summary>
		/// Loads the figure only once but asks for the texture on every call, and reads the global
		/// enable switch Update and render check first.
		/// </summary>
		public static void create()
		{
			if (null == GuideArrow.figure)
			{
				GuideArrow.figure = (Figure)LocalResourceManager.getInstance().loadObject3D("mbac/o014.mbac");
			}
			GuideArrow.texture = (Texture)LocalResourceManager.getInstance().loadObject3D("texture/o014_01.bmp");
			GuideArrow.AllEnable = ImmediateEffectConfig.checkEnableGuideArrow();

			MasterFieldScriptWarp.TestInit();
		}

		/// <summary>
		/// Picks the node like GetActiveNode but also requires an aim position, and draws nothing
		/// while a script dialog is open.
		/// </summary>
		public static void render(Graphics3D g3d)
		{
			//ナビ許可
			if (!GuideArrow.AllEnable)
			{
				return;
			}
			//----表示状態
			if (Configuration.OFF == Configuration.getValue(Configuration.ID_SHOW_GUIDE_ARROW))
			{
				return;
			}
			if (Configuration.ON == Configuration.getValue(Configuration.ID_UI_NODRAW))
			{
				return;
			}
			if (fieldScene.dialog.isScript())
			{
				return;
			}
			if (null == GuideArrow.figure || null == GuideArrow.texture)
			{
				return;
			}
			GuideArrow guideArrow = GuideArrow.activeNode;
			if (guideArrow == null || guideArrow.aimPosition == null || !guideArrow.enable)
			{
				if (GuideArrow.subActiveNode == null)
				{
					return;
				}
				guideArrow = GuideArrow.subActiveNode;
				if (guideArrow == null || guideArrow.aimPosition == null || !guideArrow.enable)
				{
					return;
				}
			}
			GuideArrow.figure.setTexture(GuideArrow.texture);
			g3d.renderObject3D(GuideArrow.figure, guideArrow.localTransform);
		}

		/// <summary>
		/// Hit-tests a touch against the arrow's screen position, only during auto play.
		/// </summary>
		private bool CheackTouched(int touchedX, int touchedY)
		{
			//----オートプレイ中
			if (fieldScene.pc.autoRunFlag == 1)
			{
				//----新たにタッチされた場合だけ
				if (GuideArrow.sx == touchedX && GuideArrow.sy == touchedY)
				{
					return false;
				}

				// Null means the arrow's world position could not be projected to the screen.
				int[] array = GameThread.screenTransform.transScreenCoord(position, fieldScene.fieldCamera.viewTransform, 0f);
				if (array == null)
				{
					return false;
				}

				// ARROW ICON SIZE.
				float dirRateY = GLView1.coordinateSystemGamearea.mHeight / (float)GLView1.coordinateSystemUi.mHeight;
				// The hit box is 20 UI units each way scaled to game-area units; a game area twice
				// the UI width gives a half-width of 40.
				float dirRateX = GLView1.coordinateSystemGamearea.mWidth / (float)GLView1.coordinateSystemUi.mWidth;
				if (array[0] + 20f * dirRateX > touchedX && array[0] - 20f * dirRateX < touchedX && array[1] + 20f * dirRateY > touchedY && array[1] - 20f * dirRateY < touchedY)
				{
					// Storing the touch makes a repeat of the same coordinates return false next
					// time.
					GuideArrow.sx = touchedX;
					GuideArrow.sy = touchedY;
					return true;
				}
			}
			else
			{
				//----新たにタッチされた場合だけ
				if (GuideArrow.sx != touchedX && GuideArrow.sy != touchedY)
				{
					// Outside auto play the touch is only remembered, and only when both
					// coordinates changed.
					GuideArrow.sx = touchedX;
					GuideArrow.sy = touchedY;
				}
			}
			return false;
		}

		/// <summary>
		/// Places the arrow ahead of the player toward the aim. In the target field the distance
		/// bobs between 0.8 and 1.2 (1 + 0.2·sin); elsewhere it is 1. The vector (0,0,d) is turned
		/// by the Y-axis angle from get2DDegree, so a 90-degree angle swings it onto the X axis; it
		/// is raised 0.7, spun by roll about Z and scaled to 0.005.
		/// </summary>
		private void UpdateArrowPosition()
		{
			float num;
			if (data.fieldId == fieldScene.masterField.id)
			{
				num = (float)(Math.Sin(sinDouble) * 0.2) + 1f;
			}
			else
			{
				num = 1f;
			}
			Vector3D offset = new Vector3D(0f, 0f, num);
			Transform transform = new Transform();
			float num2 = VectorUtil.get2DDegree(position, aimPosition);
			transform.rotate(0f, 1f, 0f, num2 * 3.14159274f / 180f);
			transform.transPosition(offset, offset);
			localTransform.setIdentity();
			float num3 = position.getX() + offset.getX();
			float num4 = position.getY() + 0.7f;
			float num5 = position.getZ() + offset.getZ();
			// position now holds the arrow's own spot until Update copies the player in again.
			position.set(num3, num4, num5);
			localTransform.translate(num3, num4, num5);
			localTransform.rotate(0f, 1f, 0f, num2 * 3.14159274f / 180f);
			if (doRoll)
			{
				localTransform.rotate(0f, 0f, 1f, roll * 3.14159274f / 180f);
			}
			localTransform.scale(0.005f, 0.005f, 0.005f);
		}

		/// <summary>
		/// Takes the next field id off the route; without a route popData keeps its old value.
		/// </summary>
		private void Pop()
		{
			if (root_To_aimFieldId != null)
			{
				popData = root_To_aimFieldId.Pop();
			}
		}

		/// <summary>
		/// Resolves aimPosition in order: a coordinate target in its own field, a local search when
		/// no hop is pending in the target field, a resumed route when the saved route passes
		/// through this field, otherwise a fresh route search. No search runs while aimPosition is
		/// set.
		/// </summary>
		private void UpdateNavigation()
		{
			if (fieldScene.masterField == null)
			{
				return;
			}
			if ((settingPosition == null && data.fieldId == fieldScene.masterField.id) && aimPosition != null)
			{
				MainPlayerCharacter.navi.SetMode_CAN();
			}
			if (settingPosition != null && data.fieldId == fieldScene.masterField.id)
			{
				aimPosition = settingPosition;
				root_To_aimFieldId = null;
				return;
			}
			if (aimPosition == null)
			{
				if (popData == -1 && fieldScene.masterField.id == data.fieldId)
				{
					root_To_aimFieldId = null;
					Search();
					return;
				}
				if (reserve_rootData != null && reserve_rootData.SearchData(fieldScene.masterField.id))
				{
					// If popData is not the next step from here, the route is restored from the
					// reserve copy and popped twice, as DoRouteSearch does.
					if (!MasterFieldConnection.CheckNextID(popData, fieldScene.masterField.id))
					{
						reserve_rootData.Copy(ref root_To_aimFieldId);
						Pop();
						Pop();
					}
					// Pops until popData is the entry after the current field in the route: with
					// [5, 3, 7] queued in field 3, three pops leave popData at 7.
					while (CheackLoopPop())
					{
						Pop();
					}
					Search();
					return;
				}
				DoRouteSearch();
			}
		}

		/// <summary>
		/// With no route only the popData check applies.
		/// </summary>
		private bool CheackLoopPop()
		{
			if (popData == fieldScene.masterField.id)
			{
				return true;
			}
			if (root_To_aimFieldId == null)
			{
				return false;
			}
			if (root_To_aimFieldId.SearchData(fieldScene.masterField.id))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Keeps a reserve copy so UpdateNavigation can restart the route; two pops move popData
		/// two entries in, and aimPosition stays null so a later update searches.
		/// </summary>
		private void DoRouteSearch()
		{
			root_To_aimFieldId = MasterFieldConnection.SearchRoot(data.fieldId, fieldScene.masterField.id);
			reserve_rootData = null;
			if (root_To_aimFieldId != null)
			{
				root_To_aimFieldId.Copy(ref reserve_rootData);
			}
			Pop();
			Pop();
		}

		/// <summary>
		/// A target without '$' names an NPC script, e.g. 'guard' becomes 'guard.bin'; an empty
		/// target stays empty. 'x$z' such as '12.5 $ -3' gives settingPosition (12.5, 0, -3) and
		/// leaves aimScriptName null. processType 2 arrows start disabled.
		/// </summary>
		private void SetAimTarget()
		{
			enable = !(data.processType == 2);
			int num = ExMethod.indexOf(data.target, "$");
			if (num < 0)
			{
				if (data.target == "")
				{
					aimScriptName = "";
					return;
				}
				aimScriptName = data.target + ".bin";
				return;
			}
			else
			{
				string str = (string)data.target.Clone();
				str = str.Replace("\t", "");
				str = str.Replace(" ", "");
				num = ExMethod.indexOf(str, "$");
				// float.Parse throws when either side is not a number.
				float num2 = float.Parse(ExMethod.substring(str, 0, num));
				float num3 = float.Parse(ExMethod.substring(str, num + 1));
				settingPosition = new Vector3D(num2, 0f, num3);
			}
		}

		/// <summary>
		/// Parses '$'-separated id/count pairs. For '101$3$102$5': 101 and 3 are added, work
		/// becomes '102$5', then 102 and 5 are added and no '$' remains, ending the loop. Text not
		/// in this pattern can throw.
		/// </summary>
		private void SetProcessTarget(string work)
		{
			processData = new GuidArrowProcessTarget();
			int num;
			do
			{
				num = ExMethod.indexOf(work, "$");
				int id = int.Parse(ExMethod.substring(work, 0, num));
				work = ExMethod.substring(work, num + 1);
				num = ExMethod.indexOf(work, "$");
				int num2;
				if (num == -1)
				{
					num2 = int.Parse(work);
				}
				else
				{
					num2 = int.Parse(ExMethod.substring(work, 0, num));
					work = ExMethod.substring(work, num + 1);
				}
				processData.Add(id, num2);
			}
			while (num != -1);
		}

		/// <summary>
		/// processType fills the high four bits and type the low four, e.g. processType 2 and type
		/// 1 give 0x21; a condition set follows '#'.
		/// </summary>
		private void Convert_SaveData(ref byte server_byte, ref string server_string)
		{
			server_byte = (byte)(data.processType << 4 | data.type);
			server_string = data.target;
			if (processData != null)
			{
				server_string = server_string + "#" + processData.Convert_string();
			}
		}

		/// <summary>
		/// Reverses Convert_SaveData: 0x21 gives type 1 and processType 2, the text before '#'
		/// becomes the target, and only non-normal types parse the rest as a condition.
		/// </summary>
		private void Convert_GuideArrow(byte server_byte, string server_string)
		{
			data.type = server_byte & 15;
			data.processType = (server_byte & 240) >> 4;
			int num = ExMethod.indexOf(server_string, "#");
			data.target = ((num == -1) ? server_string : ExMethod.substring(server_string, 0, num));
			if (data.type != 0)
			{
				server_string = ExMethod.substring(server_string, num + 1);
				SetProcessTarget(server_string);
			}
		}

		private static GuideArrow SearchArrowId(int id)
		{
			for (GuideArrow node = GuideArrow.head.next; node != null; node = node.next)
			{
				if (node.data.Id == id)
				{
					return node;
				}
			}
			return null;
		}

		/// <summary>
		/// Delivery nodes are checked every time; hunting nodes only while the result can still
		/// flip enable, processType 1 while enabled and processType 2 while disabled. Normal nodes
		/// and nodes without conditions are left alone.
		/// </summary>
		private void CheckProcess(bool exe = true)
		{
			if (processData == null)
			{
				return;
			}
			bool flag;
			switch (data.type)
			{
			case 1:
				flag = processData.Check_AllClear_Delivery();
				break;
			case 2:
				if (data.processType != 1 || !enable)
				{
					if (data.processType != 2 || enable)
					{
						return;
					}
				}
				flag = processData.Check_AllClear_Hunting();
				break;
			default:
				return;
			}
			// subActiveNode becomes the first other node of the same type with a different
			// processType that Search_MateNode pairs with this one, or stays null.
			if (exe)
			{
				subActiveNode = null;
				for (GuideArrow node = GuideArrow.head.next; node != null; node = node.next)
				{
					if (data.type == node.data.type && data.Id != node.data.Id && data.processType != node.data.processType && processData.Search_MateNode(node.processData))
					{
						subActiveNode = node;
						break;
					}
				}
			}
			DoProcess(flag);
		}

		/// <summary>
		/// processType 1 shows the arrow until the condition is met, processType 2 only once it is
		/// met; other values keep enable unchanged.
		/// </summary>
		private void DoProcess(bool flg)
		{
			switch (data.processType)
			{
			case 1:
				enable = !flg;
				break;
			case 2:
				enable = flg;
				break;
			}
		}

		/// <summary>
		/// Tries event places, then NPC warps, both aimed at field popData, then visible NPCs
		/// running aimScriptName. Nothing is searched while a script dialog is open.
		/// </summary>
		private void Search()
		{
			if (null != fieldScene.dialog.getScriptDialogInstance())
			{
				return;
			}
			//----このマップの検索
			if (null != fieldScene.fieldEvent.eventPlaces)
			{
				AimSearch(fieldScene.fieldEvent.eventPlaces, popData);
			}
			if (aimPosition != null)
			{
				MainPlayerCharacter.navi.SetMode_CAN();
				return;
			}
			if (fieldScene.allCharacterList == null)
			{
				MainPlayerCharacter.navi.SetMode_CAN();
				return;
			}
			//----NPCの動的に変わっているかもしれないWarpをチェック
			Search_NpcWarp(popData);
			if (aimPosition != null)
			{
				MainPlayerCharacter.navi.SetMode_CAN();
				return;
			}
			// A coordinate target has no script name, so the NPC pass is skipped.
			if (aimScriptName == null)
			{
				MainPlayerCharacter.navi.SetMode_CAN();
				return;
			}

			//----同じスクリプトNPCがいるか検索、自分も含まれる
			for (CharacterBase next = fieldScene.allCharacterList.character; next != null; next = next.next)
			{
				if (next.type == 3 && AimSearch((NonPlayerCharacter)next, aimScriptName) == true)
				{
					MainPlayerCharacter.navi.SetMode_CAN();
					break;
				}
			}
		}

		/// <summary>
		/// The loop ends only when a returned name matches a visible NPC or SearchScriptName
		/// returns null.
		/// </summary>
		private void Search_NpcWarp(int targetId)
		{
			string name;
			bool flg;
			do
			{
				name = MasterFieldScriptWarp.SearchScriptName(targetId);
				flg = CompareScriptName(name);
			}
			while (!flg && name != null);
			MasterFieldScriptWarp.ResetEnable();
		}

		private bool AimSearch(NonPlayerCharacter chara, string name)
		{
			if (null != chara.master && name == chara.master.scriptFile)
			{
				aimPosition = chara.position;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Stops at the first place that sets the aim: script places match aimScriptName, then any
		/// warp script name for targetId; warp places match when they lead to targetId.
		/// </summary>
		private void AimSearch(MasterEventPlace[] datas, int targetId)
		{
			foreach (MasterEventPlace place in datas)
			{
				bool flg;
				switch (place.type)
				{
				case 1:
					flg = CompareScriptName((MasterScriptPlace)place);
					if (!flg)
					{
						string cps;
						do
						{
							cps = MasterFieldScriptWarp.SearchScriptName(targetId);
							flg = CompareScriptName((MasterScriptPlace)place, cps);
						}
						while (!flg && cps != null);
						MasterFieldScriptWarp.ResetEnable();
					}
					break;
				case 2:
					flg = CompareFieldId((MasterWarpPlace)place, targetId);
					break;
				default:
					flg = false;
					break;
				}
				if (flg == true)
				{
					return;
				}
			}
		}

		private bool CompareScriptName(string name)
		{
			if (name == null)
			{
				return false;
			}

			// Type 3 characters are treated as NPCs; the first whose script matches sets
			// aimPosition.
			CharacterBase next = fieldScene.allCharacterList.character;
			while (next != null)
			{
				if (next.type == 3 && AimSearch((NonPlayerCharacter)next, name))
				{
					return true;
				}
				next = next.next;
			}
			return false;
		}

		private bool CompareScriptName(MasterScriptPlace data)
		{
			if (data.fileName == null)
			{
				return false;
			}

			if (data.fileName == aimScriptName)
			{
				Set_aimPosition(data);
				return true;
			}
			return false;
		}

		private bool CompareScriptName(MasterScriptPlace data, string name)
		{
			if (data.fileName == null || name == null)
			{
				return false;
			}

			if (data.fileName == name)
			{
				Set_aimPosition(data);
				return true;
			}
			return false;
		}

		private bool CompareFieldId(MasterWarpPlace data, int targetId)
		{
			if (data.nextFieldId == targetId)
			{
				Set_aimPosition(data);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reuses the existing vector and writes only X and Z, leaving Y as it was.
		/// </summary>
		private void Set_aimPosition(MasterEventPlace data)
		{
			if (aimPosition == null)
			{
				aimPosition = new Vector3D();
			}
			aimPosition.setX(data.x);
			aimPosition.setZ(data.z);
		}



		/// <summary>
		/// Supplies player, field, dialog and characters; it must be set before Update, render or
		/// any search runs.
		/// </summary>
		public static FieldScene fieldScene;

		/// <summary>
		/// Values of data.type: only delivery and hunting carry an id/count target set.
		/// </summary>
		public const int NORMAL_TYPE = 0;

		public const int DELIVERY_TYPE = 1;

		public const int HUNTING_TYPE = 2;

		/// <summary>
		/// Node shown by default, normally the newest added.
		/// </summary>
		private static GuideArrow activeNode;

		/// <summary>
		/// Paired node shown while the active one is disabled; chosen by CheckProcess.
		/// </summary>
		private static GuideArrow subActiveNode;

		/// <summary>
		/// Whether the last Update showed the sub node; a change requests standby.
		/// </summary>
		private static bool saveActiveFlg;

		/// <summary>
		/// Player's position at the start of Update, the arrow's placed position after it.
		/// </summary>
		private Vector3D position;

		private Vector3D aimPosition;

		/// <summary>
		/// Coordinate target, used instead of a search once the player is in the target field.
		/// </summary>
		private Vector3D settingPosition;

		private string aimScriptName;

		private bool doRoll;

		/// <summary>
		/// Spin angle in degrees, 0 to 359, shared by all nodes.
		/// </summary>
		private static int roll;

		private static Figure figure;

		private static Texture texture;

		private Transform localTransform;

		public static bool canStanby = false;

		/// <summary>
		/// Last touch coordinates, used to ignore repeats.
		/// </summary>
		private static int sx = 0;

		private static int sy = 0;

		/// <summary>
		/// Field ids still ahead on the way to the target field.
		/// </summary>
		private IdRootQueue root_To_aimFieldId;

		/// <summary>
		/// Copy of the last computed route, used to restart it.
		/// </summary>
		private IdRootQueue reserve_rootData;

		private int popData;

		private GuideArrow next;

		private static double sinDouble = 0.0;

		/// <summary>
		/// Sentinel that holds no data; its next is the newest node.
		/// </summary>
		private static GuideArrow head = new GuideArrow();

		private GuideArrowDataFromScript data;

		private GuidArrowProcessTarget processData;

		/// <summary>
		/// Set by SetAimTarget and DoProcess.
		/// </summary>
		private bool enable;

		/// <summary>
		/// While false, Update and render return at once.
		/// </summary>
		private static bool AllEnable = false;




	}
}
