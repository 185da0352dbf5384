// Stands in for the game's NPC and event scripts on the resource server: 案内人's menu, the field's script place and the login bonus script, written in the binary format the client's Script reads (script/Script.cs, ParameterData.cs, ScriptCommand*.cs) and zipped as RefBaseContainer takes them.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>
	/// Writes one script: int n parameters (byte type: 1 int, 2 float, 3 UTF, 4 int n + ints, 5 operator byte), then
	/// int n commands, each a tag byte and its operands. A parameter method returns the parameter's index.
	/// </summary>
	public class ScriptWriter
	{
		readonly JavaWriter parameters = new JavaWriter();
		readonly JavaWriter commands = new JavaWriter();
		int parameterCount;
		int commandCount;
		int blocks;

		public const int OP_EQUAL = 9;

		int Parameter(int type, Action<JavaWriter> value)
		{
			parameters.WriteByte(type);
			value(parameters);
			return parameterCount++;
		}

		public int Int(int v) { return Parameter(1, w => w.WriteInt(v)); }
		public int Float(float v) { return Parameter(2, w => w.WriteFloat(v)); }
		public int Str(string v) { return Parameter(3, w => w.WriteUTF(v)); }
		public int Op(int op) { return Parameter(5, w => w.WriteByte(op)); }

		public int Ints(params int[] v)
		{
			return Parameter(4, w =>
			{
				w.WriteInt(v.Length);
				foreach (int i in v) w.WriteInt(i);
			});
		}

		/// <summary>The index of the next command (a Goto target resumes after the command at its line).</summary>
		public int Line { get { return commandCount; } }

		int Command(int tag, Action<JavaWriter> operands)
		{
			commands.WriteByte(tag);
			operands(commands);
			return commandCount++;
		}

		/// <summary>Tag 10: ScriptCommandEllicia, int command, byte n, n parameter indexes.</summary>
		public void Com(int command, params int[] args)
		{
			Command(10, w =>
			{
				w.WriteInt(command);
				w.WriteByte(args.Length);
				foreach (int a in args) w.WriteInt(a);
			});
		}

		/// <summary>Tag 1: parameter answer = the postfix expression of members.</summary>
		public void Set(int answer, params int[] members)
		{
			Command(1, w =>
			{
				w.WriteInt(answer);
				w.WriteByte(members.Length);
				foreach (int m in members) w.WriteInt(m);
			});
		}

		/// <summary>Tag 3: parameter answer = the members joined as text.</summary>
		public void SetString(int answer, params int[] members)
		{
			Command(3, w =>
			{
				w.WriteInt(answer);
				w.WriteByte(members.Length);
				foreach (int m in members) w.WriteInt(m);
			});
		}

		/// <summary>Tag 4: the last command's return value into a new int parameter, whose index is returned.</summary>
		public int GetReturn()
		{
			int p = Int(0);
			Command(4, w => w.WriteInt(p));
			return p;
		}

		public int Label() { return Command(8, w => { }); }
		public void Goto(int label) { Command(9, w => w.WriteInt(label)); }
		public void End() { Command(11, w => { }); }

		/// <summary>Tags 5, 6, 7: runs then when parameter cond is not 0, otherwise orElse.</summary>
		public void If(int cond, Action then, Action orElse = null)
		{
			int num = ++blocks;
			Command(5, w => { w.WriteByte(num); w.WriteInt(cond); });
			then();
			if (orElse != null)
			{
				Command(6, w => w.WriteByte(num));
				orElse();
			}
			Command(7, w => w.WriteByte(num));
		}

		/// <summary>Command 1: the dialog's lines, shown until 決定.</summary>
		public void Text(params string[] lines)
		{
			int[] ids = new int[lines.Length];
			for (int i = 0; i < lines.Length; i++) ids[i] = Str(lines[i]);
			Com(1, Ints(ids));
		}

		/// <summary>Command 3: a choice; returns the parameter holding the chosen row.</summary>
		public int Select(params string[] options)
		{
			int[] ids = new int[options.Length];
			for (int i = 0; i < options.Length; i++) ids[i] = Str(options[i]);
			Com(3, Ints(ids));
			return GetReturn();
		}

		/// <summary>A choice whose rows each run their own commands.</summary>
		public void Menu(params KeyValuePair<string, Action>[] rows)
		{
			string[] labels = new string[rows.Length];
			for (int i = 0; i < rows.Length; i++) labels[i] = rows[i].Key;
			int chosen = Select(labels);
			for (int i = 0; i < rows.Length; i++)
			{
				int test = Int(0);
				Set(test, chosen, Int(i), Op(OP_EQUAL));
				If(test, rows[i].Value);
			}
		}

		public static KeyValuePair<string, Action> Row(string label, Action then)
		{
			return new KeyValuePair<string, Action>(label, then);
		}

		public byte[] ToArray()
		{
			JavaWriter w = new JavaWriter();
			w.WriteInt(parameterCount);
			w.WriteBytes(parameters.ToArray());
			w.WriteInt(commandCount);
			w.WriteBytes(commands.ToArray());
			return w.ToArray();
		}
	}

	public static class Scripts
	{
		/// <summary>案内人's script (NPC master 1's ScriptFile).</summary>
		public const string GUIDE = "sc_npc_001.bin";
		/// <summary>PlayerLoginBonusJob's script.</summary>
		public const string LOGIN_BONUS = "sc_loginbonus.bin";

		public static void Register(Resources resources, World world)
		{
			world.NpcMasters[1].ScriptFile = GUIDE;
			resources.Add(GUIDE, () => Resources.Zip(GUIDE, Guide(world)));
			resources.Add(LOGIN_BONUS, () => Resources.Zip(LOGIN_BONUS, LoginBonus()));
			foreach (EventPlace e in world.EventPlaces)
			{
				if (e.Type == 1)
				{
					resources.Add(e.Script, () => Resources.Zip(e.Script, Place()));
				}
			}
		}

		/// <summary>
		/// 案内人: a menu that reaches each service only a script opens (ScriptCommandEllicia's command numbers), and
		/// comes back to itself until やめる.
		/// </summary>
		static byte[] Guide(World world)
		{
			ScriptWriter s = new ScriptWriter();
			s.Text("ようこそ、エリシアへ。", "何をお手伝いしましょう？");
			int top = s.Label();
			s.Menu(
				ScriptWriter.Row("ショップ", () => s.Menu(
					ScriptWriter.Row("買う", () => s.Com(4, s.Ints(s.Int(3), s.Int(5), s.Int(1), s.Int(2), s.Int(6), s.Int(7), s.Int(122), s.Int(123),
						s.Int(20), s.Int(21), s.Int(22), s.Int(23), s.Int(24), s.Int(25), s.Int(26)))),
					ScriptWriter.Row("売る", () => s.Com(5)))),
				ScriptWriter.Row("倉庫", () => s.Com(22)),
				ScriptWriter.Row("オークション", () => s.Menu(
					ScriptWriter.Row("出品する", () => s.Com(29)),
					ScriptWriter.Row("探す", () => s.Com(30)))),
				ScriptWriter.Row("アイテム加工", () => s.Menu(
					ScriptWriter.Row("強化", () => s.Com(50)),
					ScriptWriter.Row("生産", () => s.Com(51, s.Int(1))),
					ScriptWriter.Row("スロット解放", () => s.Com(107)),
					ScriptWriter.Row("合成", () => s.Com(120)))),
				ScriptWriter.Row("キャラクター", () => s.Menu(
					ScriptWriter.Row("ソードマンに転職", () => { s.Com(47, s.Int(1)); s.Text("ソードマンに転職しました。"); }),
					ScriptWriter.Row("見習い冒険者に転職", () => { s.Com(47, s.Int(18)); s.Text("見習い冒険者に転職しました。"); }),
					ScriptWriter.Row("髪の色を変える", () =>
					{
						int colour = s.Select("黒", "茶");
						int id = s.Int(0);
						s.Set(id, colour, s.Int(1), s.Op(0));
						s.Com(44, id);
						s.Com(45);
						s.Text("髪の色を変えました。");
					}),
					ScriptWriter.Row("転生", () =>
					{
						s.Com(122);
						s.If(s.GetReturn(), () =>
						{
							s.Com(123);
							s.If(s.GetReturn(), () =>
							{
								s.Com(124);
								int count = s.GetReturn();
								int line = s.Str("");
								s.SetString(line, s.Str("転生しました！ 転生回数 "), count);
								s.Com(1, s.Ints(line));
							}, () => s.Text("転生できませんでした。"));
						}, () => s.Text("まだ転生できません。"));
					}),
					ScriptWriter.Row("ﾌﾟﾙﾌﾟﾙを連れる", () =>
					{
						s.Com(173, s.Int(1), s.Int(1), s.Int(300));
						s.If(s.GetReturn(), () => s.Text("ﾌﾟﾙﾌﾟﾙがついてきた。"), () => s.Text("これ以上連れて行けません。"));
					}))),
				// Quest 1 (World.Quests): flag 1 = ordered, 2 = reported.
				ScriptWriter.Row("クエスト", () => s.Menu(
					ScriptWriter.Row("クエストを受ける", () =>
					{
						s.Com(9, s.Int(1));
						s.Com(12, s.Int(1), s.Int(1), s.Int(1));
						s.Text("「はじめてのおつかい」を受けました。", "薬草を3つ届けてください。");
					}),
					ScriptWriter.Row("クエストを報告する", () =>
					{
						s.Com(13, s.Int(1), s.Int(2));
						s.If(s.GetReturn(), () => s.Text("もう報告は済んでいます。"), () =>
						{
							s.Com(13, s.Int(1), s.Int(1));
							s.If(s.GetReturn(), () =>
							{
								s.Com(11, s.Int(2), s.Int(1));
								s.Com(10, s.Int(1), s.Int(1));
								s.If(s.GetReturn(), () => s.Text("ありがとう！", "クエストクリアです。"), () => s.Text("薬草が足りないようです。"));
							}, () => s.Text("まだクエストを受けていません。"));
						});
					}))),
				ScriptWriter.Row("セーブポイント", () => s.Menu(
					ScriptWriter.Row("ここを記録する", () => s.Com(38, s.Int(1))),
					ScriptWriter.Row("セーブポイントへ戻る", () => s.Com(112)),
					ScriptWriter.Row("旅立ちの丘へ", () => s.Com(113, s.Int(2))))),
				ScriptWriter.Row("遊ぶ", () => s.Menu(
					ScriptWriter.Row("ルーレット", () => s.Com(172, s.Int(2), s.Int(123))),
					ScriptWriter.Row("クリスタルバトル", () =>
					{
						// 1: a battle started from the room list; the talk ends there.
						s.Com(155);
						s.If(s.GetReturn(), () => { s.Com(2); s.End(); });
					}))),
				ScriptWriter.Row("その他", () => s.Menu(
					ScriptWriter.Row("バッグを広げる", () => { s.Com(37, s.Int(10)); s.Com(36); Say(s, "バッグが", s.GetReturn(), "枠になりました。"); }),
					ScriptWriter.Row("レシピ枠を広げる", () => { s.Com(109, s.Int(5)); s.Com(108); Say(s, "レシピ枠が", s.GetReturn(), "になりました。"); }),
					ScriptWriter.Row("100イデア寄付する", () => s.Com(21, s.Int(100))),
					ScriptWriter.Row("ソサエティに入る", () => s.Com(150, s.Int(1))),
					ScriptWriter.Row("ソサエティを抜ける", () => s.Com(151)),
					ScriptWriter.Row("サブソサエティに入る", () => s.Com(164, s.Int(2), s.Int(1))),
					ScriptWriter.Row("旅立ちの丘を調べる", () =>
					{
						s.Com(118, s.Int(17));
						s.If(s.GetReturn(), () => s.Text("旅立ちの丘へ行けます。"), () => s.Text("旅立ちの丘へは行けません。"));
						s.Com(28, s.Int(17));
						Say(s, "旅立ちの丘には ", s.GetReturn(), " 人います。");
					}),
					ScriptWriter.Row("モンスターを呼ぶ", () => s.Com(114, s.Int(1), s.Float(FieldPackage.START_X + 4), s.Float(FieldPackage.START_Z + 4), s.Int(1))),
					ScriptWriter.Row("モンスターを数える", () =>
					{
						s.Com(115, s.Int(1));
						Say(s, "ﾌﾟﾙﾌﾟﾙが ", s.GetReturn(), " 匹います。");
					}))),
				ScriptWriter.Row("やめる", () => { s.Com(2); s.End(); }));
			s.Goto(top);
			return s.ToArray();
		}

		/// <summary>Command 1 with one line: the text round an int parameter (a command's return value).</summary>
		static void Say(ScriptWriter s, string before, int number, string after)
		{
			int line = s.Str("");
			s.SetString(line, s.Str(before), number, s.Str(after));
			s.Com(1, s.Ints(line));
		}

		/// <summary>Field 1's script place: a sign.</summary>
		static byte[] Place()
		{
			ScriptWriter s = new ScriptWriter();
			s.Text("古い立て札がある。", "「この先、旅立ちの丘」");
			s.Com(2);
			s.End();
			return s.ToArray();
		}

		/// <summary>PlayerLoginBonusJob's script: the points given today and the total (command 138 selectors 0 and 1).</summary>
		static byte[] LoginBonus()
		{
			ScriptWriter s = new ScriptWriter();
			s.Com(138, s.Int(0));
			int given = s.GetReturn();
			s.Com(138, s.Int(1));
			int total = s.GetReturn();
			int line1 = s.Str("");
			int line2 = s.Str("");
			s.SetString(line1, s.Str("ログインボーナス "), given, s.Str("ポイント獲得！"));
			s.SetString(line2, s.Str("合計 "), total, s.Str("ポイント"));
			s.Com(1, s.Ints(line1, line2));
			s.Com(2);
			s.End();
			return s.ToArray();
		}
	}
}
