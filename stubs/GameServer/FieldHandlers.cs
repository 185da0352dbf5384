// Stands in for the game server's in-field protocol (TCP): the field's monster and NPC masters, the periodic sets PeriodicConnect sends, event places, and the pushes of the other characters, monsters and NPCs of the field.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static class FieldHandlers
	{
		public static void Register()
		{
			GameProtocol.Register(2, 48, "MasterMonsterRequest", MasterMonsters);
			GameProtocol.Register(2, 8, "MasterNPCRequest", MasterNpcs);
			GameProtocol.Register(2, 39, "MasterEventPlaceRequest", EventPlaces);
			GameProtocol.Register(1, 2, "PeriodicDummyProtocol", Dummy);
			GameProtocol.Register(5, 16, "PlayerSavePosition", SavePosition);
			GameProtocol.Register(5, 28, "PlayerConditionSet", ConditionSet);
			GameProtocol.Register(5, 61, "PlayerMountSet", MountSet);
			GameProtocol.Register(5, 43, "PlayerActionLogSet", ActionLogSet);
			GameProtocol.Register(5, 26, "PlayerEmotionLogSet", EmotionLogSet);
			GameProtocol.Register(5, 18, "PlayerChatLogSet", ChatLogSet);
			GameProtocol.Register(5, 46, "PlayerEquipSet", (c, q, r) => IdsSet(c, q, r, (p, ids) => p.Character.Equipment = c.World.Looks(p.Character, ids, "equipment")));
			GameProtocol.Register(5, 10, "PlayerAvatarSet", (c, q, r) => IdsSet(c, q, r, (p, ids) => p.Character.Avatars = c.World.Looks(p.Character, ids, "avatar")));
			GameProtocol.Register(5, 64, "PlayerSkillCurrentSet", (c, q, r) => SkillSet(c, q, r, (p, ids) => p.CurrentSkills = ids));
			GameProtocol.Register(5, 65, "PlayerSkillPreserveSet", (c, q, r) => SkillSet(c, q, r, (p, ids) => p.PreserveSkills = ids));
			GameProtocol.Register(5, 88, "PlayerSkillGuildSet", (c, q, r) => SkillSet(c, q, r, (p, ids) => p.GuildSkills = ids));
			GameProtocol.Register(5, 23, "PlayerStatusSet", StatusSet);
			GameProtocol.Register(5, 24, "PlayerBaseStatusSet", BaseStatusSet);
			GameProtocol.Register(5, 68, "PlayerBuffSet", BuffSet);
			GameProtocol.Register(5, 47, "PlayerDead", DeadSet);
			GameProtocol.Register(5, 70, "PlayerMoneyUse", MoneyUse);
			GameProtocol.Register(5, 34, "PlayerItemUse", ItemUse);
			GameProtocol.Register(5, 52, "PlayerItemDiscard", ItemDiscard);
			GameProtocol.Register(5, 41, "PlayerMacroSet", MacroSet);
			GameProtocol.Register(5, 69, "PlayerMacroNameSet", MacroNameSet);
			GameProtocol.Register(5, 60, "PlayerQuestFlag", QuestFlag);
			GameProtocol.Register(5, 58, "PlayerQuestClear", QuestClear);
			GameProtocol.Register(19, 2, "PlayerSummonPositionSet", SummonPositionSet);
			GameProtocol.Register(5, 84, "GuideArrowSaveDataSet", GuideArrowSet);
			GameProtocol.Register(5, 85, "GuideArrowSaveDataRequest", GuideArrowRequest);
			GameProtocol.Register(2, 45, "MasterFieldScriptWarp", ScriptWarps);
			GameProtocol.Register(2, 38, "MasterFieldConnection", FieldConnections);
			GameProtocol.Register(5, 87, "PlayerLoginBonus", LoginBonus);
			GameProtocol.Register(5, 82, "PlayerItemRentalDiscard", RentalDiscard);
			GameProtocol.Register(13, 2, "ECItemToPlayerBag", EcItemToBag);
		}

		/// <summary>The field's monster and NPC ids (the field master's monsterIds / npcIds; MasterHandlers' rows).</summary>
		static int[] FieldMonsterIds(World w, int fieldId)
		{
			MstField f = w.Fields.Find(x => x.Id == fieldId);
			return f != null ? f.MonsterIds : new int[0];
		}

		static int[] FieldNpcIds(World w, int fieldId)
		{
			MstField f = w.Fields.Find(x => x.Id == fieldId);
			return f != null ? f.NpcIds : new int[0];
		}

		/// <summary>The character this batch comes from: the one its account logged in with (5/3), if any.</summary>
		internal static FieldPresence Me(GameRequest ctx)
		{
			return ctx.World.PresenceOf(ctx.Account);
		}

		/// <summary>MasterMonsterRequest.getParameter / MasterMonster.read(dis, true): int n, n monster records.</summary>
		static void MasterMonsters(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			WriteMasters(ctx, r, reply, ctx.World.MonsterMasters, true);
			AddFieldPushes(ctx);
		}

		/// <summary>MasterNPCRequest.getParameter / MasterMonster.read(dis, false): int n, n NPC records.</summary>
		static void MasterNpcs(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			WriteMasters(ctx, r, reply, ctx.World.NpcMasters, false);
			AddFieldPushes(ctx);
		}

		static void WriteMasters(GameRequest ctx, DataRequest r, JavaWriter reply, SortedDictionary<int, MonsterMaster> table, bool monster)
		{
			List<MonsterMaster> rows = new List<MonsterMaster>();
			if (r.Mode == DataRequest.REQUEST_BY_ID && r.Ids != null)
			{
				foreach (int id in r.Ids)
				{
					MonsterMaster m;
					if (table.TryGetValue(id, out m) && !rows.Contains(m))
					{
						rows.Add(m);
					}
					else if (m == null)
					{
						Log.Line("  " + (monster ? "monster" : "NPC") + " id " + id + " is not in the master");
					}
				}
			}
			else
			{
				rows.AddRange(table.Values);
			}
			Log.Line("  " + (monster ? "2/48 monsters " : "2/8 NPCs ") + r + " -> " + rows.Count + " rows");
			reply.WriteInt(rows.Count);
			foreach (MonsterMaster m in rows)
			{
				WriteMaster(reply, m, monster);
			}
		}

		/// <summary>One record in MasterMonster.read's order.</summary>
		static void WriteMaster(JavaWriter w, MonsterMaster m, bool monster)
		{
			w.WriteInt(m.Id);
			w.WriteUTF(m.Name);
			w.WriteInt(m.RaceId);
			w.WriteByte(m.Sex);
			if (monster)
			{
				w.WriteShort(m.Level);
			}
			else
			{
				w.WriteByte(m.Level);
			}
			w.WriteInt(m.Hp);
			w.WriteInt(m.Sp);
			foreach (short s in m.BaseStatus)
			{
				w.WriteShort(s);
			}
			w.WriteInt(m.AttributeId);
			w.WriteInt(m.JobId);
			w.WriteFloat(m.Scale);
			w.WriteFloat(m.Radius);
			w.WriteFloat(m.FieldMoveSpeed);
			w.WriteFloat(m.BattleMoveSpeed);
			w.WriteInt(m.EquipmentId);
			foreach (int s in m.BattleStatus)
			{
				w.WriteInt(s);
			}
			w.WriteByte(m.Cri);
			w.WriteByte(m.SizeType);
			w.WriteByte(m.ActiveType);
			w.WriteFloat(m.ActiveRange);
			w.WriteFloat(m.AttackRange);
			if (monster)
			{
				w.WriteByte(0);		// no minion data
				w.WriteInt(0);		// firstAttackScore
				w.WriteInt(0);		// lastAttackScore
			}
			w.WriteUTF(m.ScriptFile);
			w.WriteByte(m.DeadMotionWait);
			w.WriteByte(0);			// hit effects
			w.WriteInt(m.MbacIds.Length);
			foreach (int id in m.MbacIds)
			{
				w.WriteInt(id);
			}
			w.WriteInt(m.TextureIds.Length);
			foreach (int id in m.TextureIds)
			{
				w.WriteInt(id);
			}
			w.WriteInt(m.MtraId);
			w.WriteInt(m.TraceId);
			w.WriteBytes(m.Motions);
		}

		/// <summary>
		/// MasterEventPlaceRequest (by field ids): int n, n MasterEventPlace records: byte type, float x, y, z, range,
		/// byte icon, then UTF script (1) | int field, float x, y, z, degree (2) | int field work, int hit delay, byte n baits (int item, int odds, int added odds) (3).
		/// </summary>
		static void EventPlaces(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest r = DataRequest.Read(req);
			List<EventPlace> places = ctx.World.EventPlaces.FindAll(e => r.Ids == null || Array.IndexOf(r.Ids, e.FieldId) >= 0);
			Log.Line("  2/39 event places " + r + " -> " + places.Count);
			reply.WriteInt(places.Count);
			foreach (EventPlace e in places)
			{
				reply.WriteByte(e.Type);
				reply.WriteFloat(e.X);
				reply.WriteFloat(e.Y);
				reply.WriteFloat(e.Z);
				reply.WriteFloat(e.Range);
				reply.WriteByte(e.Icon);
				if (e.Type == 1)
				{
					reply.WriteUTF(e.Script);
				}
				else if (e.Type == 2)
				{
					reply.WriteInt(e.NextFieldId);
					reply.WriteFloat(e.NextX);
					reply.WriteFloat(e.NextY);
					reply.WriteFloat(e.NextZ);
					reply.WriteFloat(e.NextDegree);
				}
				else
				{
					reply.WriteInt(e.FieldWorkId);
					reply.WriteInt(e.HitDelay);
					reply.WriteByte(e.Baits.Length);
					foreach (int[] b in e.Baits)
					{
						reply.WriteInt(b[0]);
						reply.WriteInt(b[1]);
						reply.WriteInt(b[2]);
					}
				}
			}
			AddFieldPushes(ctx);
		}

		/// <summary>PeriodicDummyProtocol: header only; reply result, error.</summary>
		static void Dummy(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>
		/// PlayerSavePosition.setParameter: UTF player id, int field id, byte area, byte n, n x (float x, y, z,
		/// degree, byte warp). Reply (getOriginalParameter, when ok): byte area, byte 0 = no warp.
		/// </summary>
		static void SavePosition(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			string playerId = req.ReadUTF();
			int fieldId = req.ReadInt();
			int area = req.ReadByte();
			int n = req.ReadUnsignedByte();
			List<Step> steps = new List<Step>();
			for (int i = 0; i < n; i++)
			{
				Step s = new Step();
				s.X = req.ReadFloat();
				s.Y = req.ReadFloat();
				s.Z = req.ReadFloat();
				s.Degree = req.ReadFloat();
				s.Warp = req.ReadByte() == 1;
				steps.Add(s);
			}
			FieldPresence p = Me(ctx);
			if (p == null || p.Character.Id != playerId)
			{
				Log.Line("  5/16 " + playerId + " is not the character this account plays");
				GameProtocol.WriteResult(reply, false, 0);
				return;
			}
			Character c = p.Character;
			// Area 0 comes on entering a field: the server puts the character in one.
			if (area == 0)
			{
				area = BattleHandlers.EnterArea(ctx.World, p, fieldId);
			}
			lock (p)
			{
				if (c.FieldId != fieldId)
				{
					// A field change: the others start from this character's new place.
					p.Steps.Clear();
				}
				c.FieldId = fieldId;
				p.Area = area;
				foreach (Step s in steps)
				{
					s.Seq = p.NextSeq++;
					p.Steps.Add(s);
					c.X = s.X;
					c.Y = s.Y;
					c.Z = s.Z;
					c.Degree = s.Degree;
				}
				if (p.Steps.Count > 64)
				{
					p.Steps.RemoveRange(0, p.Steps.Count - 64);
				}
			}
			Log.Line("  5/16 " + c.Id + " " + c.Name + " field " + fieldId + " area " + area + ", " + n + " steps, at " + c.X.ToString("0.0") + "," + c.Y.ToString("0.0") + "," + c.Z.ToString("0.0"));
			GameProtocol.WriteResult(reply, true, 0);
			reply.WriteByte(p.Area);
			reply.WriteByte(0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerConditionSet: byte condition (1 = standing). Reply result only.</summary>
		static void ConditionSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int condition = req.ReadByte();
			FieldPresence p = Me(ctx);
			if (p != null)
			{
				p.Condition = condition;
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerMountSet: int mount id (0 = none).</summary>
		static void MountSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int mount = req.ReadInt();
			FieldPresence p = Me(ctx);
			if (p != null && p.MountId != mount)
			{
				Log.Line("  5/61 " + p.Character.Name + " mount " + p.MountId + " -> " + mount);
				p.MountId = mount;
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>
		/// PlayerActionLogSet: byte n, n x (byte summon index, int skill, byte skill level, int delay, byte m,
		/// m x (byte target type, UTF target id, int damage, byte flags)). Damage to the field's monsters is kept.
		/// </summary>
		static void ActionLogSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			for (int i = 0; i < n; i++)
			{
				int summon = req.ReadByte();
				int skill = req.ReadInt();
				int level = req.ReadByte();
				int delay = req.ReadInt();
				int m = req.ReadUnsignedByte();
				// The action as ActionLog.create reads it, for the others' pushes.
				JavaWriter action = new JavaWriter();
				action.WriteInt(skill);
				action.WriteByte(level);
				action.WriteInt(delay);
				action.WriteByte(m);
				for (int j = 0; j < m; j++)
				{
					int type = req.ReadByte();
					string target = req.ReadUTF();
					int damage = req.ReadInt();
					int flags = req.ReadByte();
					action.WriteByte(type);
					action.WriteUTF(target);
					action.WriteInt(damage);
					action.WriteByte(flags);
					Damage(ctx, target, damage);
				}
				BattleHandlers.Acted(ctx.World, Me(ctx), summon, skill, action.ToArray());
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>Damage (negative, as the client adds it to HP) to a monster of the sender's field; BattleHandlers.Damage applies it and gives what a kill gives.</summary>
		static void Damage(GameRequest ctx, string target, int damage)
		{
			FieldPresence p = Me(ctx);
			if (p == null)
			{
				return;
			}
			int fieldId = p.Character.FieldId;
			List<FieldMob> mobs = ctx.World.MonstersOf(fieldId, FieldMonsterIds(ctx.World, fieldId));
			FieldMob mob;
			lock (mobs)
			{
				mob = mobs.Find(x => x.Id == target);
			}
			if (mob != null)
			{
				BattleHandlers.Damage(ctx, p, mobs, mob, damage);
			}
		}

		/// <summary>PlayerEmotionLogSet: byte n, n emotion type bytes; the others see them (6/12 type 3).</summary>
		static void EmotionLogSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			for (int i = 0; i < n; i++)
			{
				BattleHandlers.Emoted(Me(ctx), req.ReadByte());
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>
		/// PlayerChatLogSet: byte n, n x (int type, UTF message, UTF name: the addressee of a whisper); kept in the
		/// character's log and handed on as 5/19 lines (FieldChatLogRequest: int type, UTF message, UTF sender):
		/// Chat.TYPE_SAY to the field, TYPE_SHOUT to everyone playing, TYPE_WISPER and TYPE_GM_MESSAGE to the named character,
		/// TYPE_PARTY and TYPE_GUILD to the other members playing.
		/// </summary>
		static void ChatLogSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = Me(ctx);
			for (int i = 0; i < n; i++)
			{
				int type = req.ReadInt();
				string message = req.ReadUTF();
				string name = req.ReadUTF();
				Log.Line("  5/18 chat [" + type + "] " + name + ": " + message);
				if (p != null)
				{
					lock (p.Chat)
					{
						p.Chat.Add(name + ": " + message);
					}
					Relay(ctx.World, p.Character, type, message, name);
				}
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		public const int CHAT_SAY = 1, CHAT_SHOUT = 2, CHAT_WISPER = 3, CHAT_PARTY = 4, CHAT_GUILD = 5, CHAT_SYSTEM = 7, CHAT_GM_MESSAGE = 10;

		static void Relay(World w, Character from, int type, string message, string name)
		{
			List<Character> to = new List<Character>();
			if (type == CHAT_SAY)
			{
				w.OthersInField(w.PresenceOf(from)).ForEach(o => to.Add(o.Character));
			}
			else if (type == CHAT_SHOUT)
			{
				to = w.PlayingCharacters().FindAll(c => c != from);
			}
			else if (type == CHAT_WISPER || type == CHAT_GM_MESSAGE)
			{
				Character c = w.CharacterByName(name);
				if (!w.IsPlaying(c))
				{
					ChatLine(w, from, CHAT_SYSTEM, name + "さんはログインしていません。", "");
				}
				else if (type == CHAT_WISPER && BattleHandlers.RefusesWhisper(w, from, c))
				{
					ChatLine(w, from, CHAT_SYSTEM, name + "さんはﾌﾚﾝﾄﾞ以外のWHISPERを拒否しています。", "");
				}
				else
				{
					to.Add(c);
				}
			}
			else if (type == CHAT_PARTY || type == CHAT_GUILD)
			{
				to = SocialHandlers.ChatMembers(w, from, type == CHAT_PARTY);
			}
			foreach (Character c in to)
			{
				ChatLine(w, c, type, message, from.Name);
			}
		}

		/// <summary>One 5/19 line for a character.</summary>
		public static void ChatLine(World w, Character to, int type, string message, string sender)
		{
			w.Push(to, 5, 19, b =>
			{
				b.WriteInt(type);
				b.WriteUTF(message);
				b.WriteUTF(sender);
			});
		}

		/// <summary>PlayerEquipSet / PlayerAvatarSet: byte n, n item id UTFs; the looks of those bag items are worn.</summary>
		static void IdsSet(GameRequest ctx, JavaReader req, JavaWriter reply, Action<FieldPresence, string[]> keep)
		{
			string[] ids = new string[req.ReadUnsignedByte()];
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = req.ReadUTF();
			}
			FieldPresence p = Me(ctx);
			if (p != null)
			{
				keep(p, ids);
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerSkillCurrentSet / PreserveSet / GuildSet: byte n, n skill id ints.</summary>
		static void SkillSet(GameRequest ctx, JavaReader req, JavaWriter reply, Action<FieldPresence, int[]> keep)
		{
			int[] ids = new int[req.ReadUnsignedByte()];
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = req.ReadInt();
			}
			FieldPresence p = Me(ctx);
			if (p != null)
			{
				keep(p, ids);
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerStatusSet: int hp, int sp.</summary>
		static void StatusSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int hp = req.ReadInt();
			int sp = req.ReadInt();
			FieldPresence p = Me(ctx);
			if (p != null)
			{
				p.Character.Hp = hp;
				p.Character.Sp = sp;
				p.Battle.MaxHp = Math.Max(p.Battle.MaxHp, hp);
				SocialHandlers.PartyChanged(ctx.World, p.Character);
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerBaseStatusSet: six shorts str, vit, int, agi, dex, luk.</summary>
		static void BaseStatusSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			short[] s = new short[6];
			for (int i = 0; i < 6; i++)
			{
				s[i] = req.ReadShort();
			}
			FieldPresence p = Me(ctx);
			if (p != null)
			{
				p.Character.BaseStatus = s;
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerBuffSet: byte n, n x (int buff id, float scale, byte deleted); kept, and the buffs in force sent back (5/67).</summary>
		static void BuffSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = Me(ctx);
			for (int i = 0; i < n; i++)
			{
				int id = req.ReadInt();
				float scale = req.ReadFloat();
				BattleHandlers.SetBuff(ctx.World, p, id, scale, req.ReadByte() == 1);
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerDead: header only.</summary>
		static void DeadSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			FieldPresence p = Me(ctx);
			if (p != null)
			{
				p.Dead = true;
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerMoneyUse: int money spent since the last send; taken from the character's money.</summary>
		static void MoneyUse(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int money = req.ReadInt();
			FieldPresence p = Me(ctx);
			if (p != null)
			{
				p.Character.Money = Math.Max(0, p.Character.Money - money);
				Log.Line("  5/70 " + p.Character.Name + " spends " + money + " (" + p.Character.Money + " left)");
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>
		/// PlayerItemUse: byte n, n item id UTFs (World.UseItem). Reply (getOriginalParameter, when ok): byte n result codes
		/// (0 = used, 1 = an error), then Tools_common.reiceiveItemData: int n items (none given).
		/// </summary>
		static void ItemUse(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = Me(ctx);
			int[] codes = new int[n];
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				codes[i] = p != null ? ctx.World.UseItem(p.Character, id) : 1;
			}
			GameProtocol.WriteResult(reply, true, 0);
			reply.WriteByte(n);
			for (int i = 0; i < n; i++)
			{
				reply.WriteByte(codes[i]);
			}
			reply.WriteInt(0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerItemDiscard: byte n, n x (UTF item id, int -stack); taken out of the bag (World.DiscardItem).</summary>
		static void ItemDiscard(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = Me(ctx);
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				int stack = -req.ReadInt();
				if (p != null)
				{
					ctx.World.DiscardItem(p.Character, id, stack);
				}
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerMacroSet: byte n, n x (byte page, byte macro, byte command, UTF command text).</summary>
		static void MacroSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = Me(ctx);
			for (int i = 0; i < n; i++)
			{
				string key = req.ReadByte() + "/" + req.ReadByte() + "/" + req.ReadByte();
				string command = req.ReadUTF();
				if (p != null)
				{
					lock (p.Macros)
					{
						p.Macros[key] = command;
					}
				}
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerMacroNameSet: byte n, n x (byte page, byte macro, UTF name).</summary>
		static void MacroNameSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = Me(ctx);
			for (int i = 0; i < n; i++)
			{
				string key = req.ReadByte() + "/" + req.ReadByte() + "/name";
				string name = req.ReadUTF();
				if (p != null)
				{
					lock (p.Macros)
					{
						p.Macros[key] = name;
					}
				}
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerQuestFlag: byte n, n x (int quest id, byte flag number, byte value).</summary>
		static void QuestFlag(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = Me(ctx);
			for (int i = 0; i < n; i++)
			{
				int quest = req.ReadInt();
				int number = req.ReadByte();
				int value = req.ReadByte();
				if (p != null)
				{
					lock (p.QuestFlags)
					{
						SortedDictionary<int, int> flags;
						if (!p.QuestFlags.TryGetValue(quest, out flags))
						{
							p.QuestFlags[quest] = flags = new SortedDictionary<int, int>();
						}
						flags[number] = value;
					}
				}
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>
		/// PlayerQuestClear: int quest id, byte count, byte n, n x (byte flag number, byte value). Reply (when ok):
		/// byte n items taken (UTF id, int stack): the quest's goal items (World.ClearQuest).
		/// </summary>
		static void QuestClear(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int quest = req.ReadInt();
			int count = req.ReadByte();
			int n = req.ReadUnsignedByte();
			List<int[]> flags = new List<int[]>();
			for (int i = 0; i < n; i++)
			{
				flags.Add(new int[] { req.ReadByte(), req.ReadByte() });
			}
			FieldPresence p = Me(ctx);
			List<object[]> taken = new List<object[]>();
			bool ok = p != null && ctx.World.ClearQuest(p, quest, flags, taken);
			MstQuest q = ctx.World.Quests.Find(x => x.Id == quest);
			if (ok && q.RewardItemId != 0 && count > 0)
			{
				ctx.World.GiveItem(p.Character, q.RewardItemId, count);
			}
			Log.Line("  5/58 quest " + quest + (ok ? " cleared, " + taken.Count + " items taken" + (q.RewardItemId != 0 ? ", " + count + " given" : "") : " refused"));
			GameProtocol.WriteResult(reply, ok, ok ? 0 : 1);
			if (ok)
			{
				reply.WriteByte(taken.Count);
				foreach (object[] t in taken)
				{
					reply.WriteUTF((string)t[0]);
					reply.WriteInt((int)t[1]);
				}
			}
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerSummonPositionSet: byte n, n x (byte summon id, byte condition, float x, y, z, degree, byte warp); kept for the minions in 6/12.</summary>
		static void SummonPositionSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = Me(ctx);
			for (int i = 0; i < n; i++)
			{
				int index = req.ReadByte();
				int condition = req.ReadByte();
				Step s = new Step { X = req.ReadFloat(), Y = req.ReadFloat(), Z = req.ReadFloat(), Degree = req.ReadFloat(), Warp = req.ReadByte() == 1 };
				if (p != null)
				{
					ctx.World.MoveMinion(p, index, condition, s);
				}
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>GuideArrowSaveDataSet: int n, n x (int field id, int arrow id, byte data, UTF text); kept for 5/85.</summary>
		static void GuideArrowSet(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadInt();
			List<GuideArrowSave> arrows = new List<GuideArrowSave>();
			for (int i = 0; i < n; i++)
			{
				arrows.Add(new GuideArrowSave { FieldId = req.ReadInt(), ArrowId = req.ReadInt(), Data = req.ReadByte(), Text = req.ReadUTF() });
			}
			FieldPresence p = Me(ctx);
			if (p != null)
			{
				p.GuideArrows = arrows;
			}
			GameProtocol.WriteResult(reply, true, 0);
			AddFieldPushes(ctx);
		}

		/// <summary>GuideArrowSaveDataRequest (mode all): reply int (unread), int n, n x (int field id, int arrow id, byte, UTF).</summary>
		static void GuideArrowRequest(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			FieldPresence p = Me(ctx);
			List<GuideArrowSave> arrows = p != null ? p.GuideArrows : new List<GuideArrowSave>();
			reply.WriteInt(0);
			reply.WriteInt(arrows.Count);
			foreach (GuideArrowSave g in arrows)
			{
				reply.WriteInt(g.FieldId);
				reply.WriteInt(g.ArrowId);
				reply.WriteByte(g.Data);
				reply.WriteUTF(g.Text);
			}
			AddFieldPushes(ctx);
		}

		/// <summary>MasterFieldScriptWarp (mode all): int (unread), int n, n x (UTF script, int field id); the stand-in's scripts warp nowhere.</summary>
		static void ScriptWarps(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			reply.WriteInt(0);
			reply.WriteInt(0);
			AddFieldPushes(ctx);
		}

		/// <summary>
		/// MasterFieldConnection (mode all): int (unread), int n, then n ints: per field its id, the count of fields
		/// it leads to and their ids. The stand-in's fields lead nowhere.
		/// </summary>
		static void FieldConnections(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			DataRequest.Read(req);
			List<int> data = new List<int>();
			foreach (MstField f in ctx.World.Fields)
			{
				data.Add(f.Id);
				data.Add(0);
			}
			reply.WriteInt(0);
			reply.WriteInt(data.Count);
			foreach (int v in data)
			{
				reply.WriteInt(v);
			}
			AddFieldPushes(ctx);
		}

		/// <summary>
		/// PlayerLoginBonus: header only. Reply: result, error, then u8 points given now (World.LoginBonus; 0: no bonus
		/// script), int points, u8 n items got + u8 n items next (LoginBonusItem); the stand-in gives no items.
		/// </summary>
		static void LoginBonus(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			FieldPresence p = Me(ctx);
			GameProtocol.WriteResult(reply, true, 0);
			reply.WriteByte(p != null ? ctx.World.LoginBonus(p) : 0);
			reply.WriteInt(p != null ? p.LoginBonusPoint : 0);
			reply.WriteByte(0);
			reply.WriteByte(0);
			AddFieldPushes(ctx);
		}

		/// <summary>PlayerItemRentalDiscard: byte 1, UTF item id. Reply: u8 n discarded ids (UTF): the open rentals whose time is over (World.RentalEnded).</summary>
		static void RentalDiscard(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int n = req.ReadUnsignedByte();
			FieldPresence p = Me(ctx);
			List<string> ended = new List<string>();
			for (int i = 0; i < n; i++)
			{
				string id = req.ReadUTF();
				if (p != null && ctx.World.RentalEnded(p.Character, id))
				{
					ended.Add(id);
				}
			}
			GameProtocol.WriteResult(reply, true, 0);
			reply.WriteByte(ended.Count);
			ended.ForEach(reply.WriteUTF);
			AddFieldPushes(ctx);
		}

		/// <summary>ECItemToPlayerBag: byte n, n EC item ids, moved into the bag (World.EcItemsToBag). Result, error (2 bag full, 3 stack limit); refused, the client keeps them in the EC bag.</summary>
		static void EcItemToBag(GameRequest ctx, JavaReader req, JavaWriter reply)
		{
			int[] ids = new int[req.ReadUnsignedByte()];
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = req.ReadInt();
			}
			FieldPresence p = Me(ctx);
			int error = p != null ? ctx.World.EcItemsToBag(ctx.Account, p.Character, ids) : 1;
			GameProtocol.WriteResult(reply, error == 0, error);
			AddFieldPushes(ctx);
		}

		/// <summary>
		/// Over TCP, once per batch: the characters (6/8), monsters (6/9) and NPCs (6/3) of the sender's field,
		/// each list whole, as the client drops whoever is not in it.
		/// </summary>
		public static void AddFieldPushes(GameRequest ctx)
		{
			if (ctx.Transport != "TCP")
			{
				return;
			}
			FieldPresence me = Me(ctx);
			if (me == null || me.Character.FieldId == 0)
			{
				return;
			}
			World w = ctx.World;
			int fieldId = me.Character.FieldId;
			BattleHandlers.FieldPushes(ctx, me);
			// Each handler of the batch calls this; the monster and NPC lists are made again so they show the
			// whole batch (damage, a field change), the characters' once, as it takes their new footsteps.
			ctx.Pushes.RemoveAll(pu => pu.Category == 6 && pu.Command != 12);
			if (!ctx.Pushes.Exists(pu => pu.Category == 6 && pu.Command == 12))
			{
				ctx.Pushes.Add(new Push { Category = 6, Command = 12, Body = PlayersPush(w, me) });
			}
			ctx.Pushes.Add(new Push { Category = 6, Command = 9, Body = MobsPush(ctx, me, w.MonstersOf(fieldId, FieldMonsterIds(w, fieldId)), true) });
			ctx.Pushes.Add(new Push { Category = 6, Command = 3, Body = MobsPush(ctx, me, w.NpcsOf(fieldId, FieldNpcIds(w, fieldId)), false) });
		}

		/// <summary>
		/// 6/12, FieldPlayerProtocol.parse(dis, true) / FieldPlayer.read: int n, n x (UTF id, UTF name, u16 level,
		/// int hp, int max hp, float speed scale, u16 buff group, byte condition, byte sex, int hair, hair
		/// colour, face, mount, byte party, byte guild, UTF guild name, byte position in the guild, byte guild
		/// icon, u8 equip + u8 avatar MasterEquipment records, action log: footsteps, then actions, emotions and HP
		/// changes since this character last saw it, minions (CharacterHandlers.WriteMinions)). The guild block is
		/// always sent, as the other characters' guild names are compared on each merge.
		/// </summary>
		static byte[] PlayersPush(World w, FieldPresence me)
		{
			JavaWriter b = new JavaWriter();
			List<FieldPresence> others = w.OthersInField(me);
			b.WriteInt(others.Count);
			foreach (FieldPresence o in others)
			{
				Character c = o.Character;
				b.WriteUTF(c.Id);
				b.WriteUTF(c.Name);
				b.WriteShort(c.Level);
				b.WriteInt(c.Hp);
				b.WriteInt(Math.Max(c.Hp, o.Battle.MaxHp));
				b.WriteFloat(1f);
				b.WriteShort(0);
				b.WriteByte(o.Condition);
				b.WriteByte(c.Sex);
				b.WriteInt(c.HairId);
				b.WriteInt(c.HairColorId);
				b.WriteInt(c.FaceId);
				b.WriteInt(o.MountId);
				SocialHandlers.WriteFieldBlock(w, b, me.Character, c);
				PlayerHandlers.WriteLooks(b, c.Equipment);
				PlayerHandlers.WriteLooks(b, c.Avatars);
				List<Step> steps = new List<Step>();
				lock (o)
				{
					int seen;
					me.SeenSeq.TryGetValue(c.Id, out seen);
					foreach (Step s in o.Steps)
					{
						if (s.Seq > seen)
						{
							steps.Add(s);
						}
					}
					if (steps.Count == 0)
					{
						steps.Add(new Step { X = c.X, Y = c.Y, Z = c.Z, Degree = c.Degree });
					}
					else
					{
						me.SeenSeq[c.Id] = steps[steps.Count - 1].Seq;
					}
				}
				WriteSteps(b, steps, BattleHandlers.SeenEntries(me, o));
				CharacterHandlers.WriteMinions(b, o);
			}
			return b.ToArray();
		}

		/// <summary>
		/// FieldMonsterProtocol.parse (monsters: then int n gone, none) / FieldNPCProtocol.parse; FieldCharacter.create:
		/// UTF id, int master id, hp, max hp, atk, def, mdef, hit, avoid (the master's), float speed scale, u16 buff group, UTF target,
		/// monsters a crystal gauge byte (0), then the action log with the footstep where it stands and, for a monster,
		/// its HP change since this character was last told of it.
		/// </summary>
		static byte[] MobsPush(GameRequest ctx, FieldPresence me, List<FieldMob> mobs, bool monster)
		{
			JavaWriter b = new JavaWriter();
			lock (mobs)
			{
				b.WriteInt(mobs.Count);
				foreach (FieldMob m in mobs)
				{
					b.WriteUTF(m.Id);
					b.WriteInt(m.MasterId);
					b.WriteInt(m.Hp);
					b.WriteInt(m.MaxHp);
					MonsterMaster master;
					(monster ? ctx.World.MonsterMasters : ctx.World.NpcMasters).TryGetValue(m.MasterId, out master);
					foreach (int i in new[] { 0, 2, 3, 6, 7 })
					{
						b.WriteInt(master != null ? master.BattleStatus[i] : 0);
					}
					b.WriteFloat(1f);
					b.WriteShort(0);
					b.WriteUTF("");
					if (monster)
					{
						b.WriteByte(0);
					}
					WriteSteps(b, new List<Step> { new Step { X = m.X, Y = m.Y, Z = m.Z, Degree = m.Degree } }, monster ? BattleHandlers.HpChange(ctx, me, m) : null);
				}
			}
			if (monster)
			{
				b.WriteInt(0);
			}
			return b.ToArray();
		}

		/// <summary>Action log: int n, n x (byte 1 = footstep: float x, y, z, short degree, byte warp), then the other entries (tag and body) as they are.</summary>
		internal static void WriteSteps(JavaWriter b, List<Step> steps, List<byte[]> more = null)
		{
			b.WriteInt(steps.Count + (more != null ? more.Count : 0));
			foreach (Step s in steps)
			{
				b.WriteByte(1);
				b.WriteFloat(s.X);
				b.WriteFloat(s.Y);
				b.WriteFloat(s.Z);
				b.WriteShort((short)Math.Round(s.Degree));
				b.WriteByte(s.Warp ? 1 : 0);
			}
			foreach (byte[] e in more ?? new List<byte[]>())
			{
				b.WriteBytes(e);
			}
		}
	}
}
