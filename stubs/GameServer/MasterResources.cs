// Stands in for the resource server's master files: the effect CSVs LoadMasterDataScene reads online and the comment master (mst_comment.ver / mst_comment.bin), made from what World holds.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
	public static class MasterResources
	{
		public static void Register(Resources resources, World world)
		{
			// ConfigureCSV.getParameters(name, true): zipped, Shift_JIS, CRLF records, "#" lines skipped.
			// LoadMasterDataScene.loadMoveEffect: id, (unread), from, end, fromScale, endScale, speed, frameScale,
			// trace bones (space separated), billboard X, billboard Y, (unread), runout, particle count.
			resources.Add("mst_effect_move.csv", () => Csv("mst_effect_move.csv", world.EffectMoves));
			// loadMotionSynchroEffect: id, scale, trace ids, billboard X, billboard Y.
			resources.Add("mst_effect_motion_synchro.csv", () => Csv("mst_effect_motion_synchro.csv", world.EffectMotionSynchros));
			// loadParticleEffect: id, position, trace ids, scale, randomScale, speed, gravity, randomDegree,
			// baseAngle, randomAngle, billboard X, billboard Y, particle count.
			resources.Add("mst_effect_particle.csv", () => Csv("mst_effect_particle.csv", world.EffectParticles));
			// loadHelp: title, text; loadStatusHelp: text (a page per row); loadJobHelp: job id, text. A text's lines are split on LF.
			resources.Add("mst_help.csv", () => Csv("mst_help.csv", world.Helps));
			resources.Add("mst_help_status.csv", () => Csv("mst_help_status.csv", world.StatusHelps));
			resources.Add("mst_help_job.csv", () => Csv("mst_help_job.csv", world.JobHelps));
			// Tools_common.DownloadResource, not unzipped: readUTF of the version.
			resources.Add("mst_comment.ver", () =>
			{
				JavaWriter w = new JavaWriter();
				w.WriteUTF(world.CommentVersion);
				return w.ToArray();
			});
			// Saved as is, then Tools_common.ReadZipArray: records of int id + UTF text to the end.
			resources.Add("mst_comment.bin", () =>
			{
				JavaWriter w = new JavaWriter();
				foreach (var kv in world.Comments)
				{
					w.WriteInt(kv.Key);
					w.WriteUTF(kv.Value);
				}
				return Resources.Zip("mst_comment.dat", w.ToArray());
			});
			// The design ids the master rows name, served by id through idfilelist.txt (one id space).
			foreach (MstLook h in world.Hairs) FieldPackage.AddId(world, h.ModelId, FieldPackage.MODEL);
			foreach (MstLook c in world.HairColors) FieldPackage.AddId(world, c.TextureId, FieldPackage.TEXTURE);
			foreach (MstLook f in world.Faces)
			{
				FieldPackage.AddId(world, f.ModelId, FieldPackage.MODEL);
				FieldPackage.AddId(world, f.TextureId, FieldPackage.TEXTURE);
			}
			foreach (MstItem i in world.Items)
			{
				foreach (int id in i.MaleMbacIds) FieldPackage.AddId(world, id, FieldPackage.MODEL);
				foreach (int id in i.FemaleMbacIds) FieldPackage.AddId(world, id, FieldPackage.MODEL);
				foreach (int id in i.MaleTexIds) FieldPackage.AddId(world, id, FieldPackage.TEXTURE);
				foreach (int id in i.FemaleTexIds) FieldPackage.AddId(world, id, FieldPackage.TEXTURE);
			}
			foreach (MstWeapon wp in world.Weapons)
			{
				FieldPackage.AddId(world, wp.MotionFileId, FieldPackage.ACTION);
				// A motion trace has the action table's "MT" layout.
				FieldPackage.AddId(world, wp.TraceFileId, FieldPackage.ACTION);
			}
			foreach (object[] m in world.Mounts)
			{
				FieldPackage.AddId(world, (int)m[12], FieldPackage.ACTION);
				FieldPackage.AddId(world, (int)m[13], FieldPackage.MODEL);
				foreach (int id in (int[])m[14]) FieldPackage.AddId(world, id, FieldPackage.TEXTURE);
				FieldPackage.AddId(world, (int)m[15], FieldPackage.ACTION);
			}
		}

		static byte[] Csv(string name, List<string> rows)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string r in rows)
			{
				sb.Append(r).Append("\r\n");
			}
			return Resources.Zip(name, ShiftJis().GetBytes(sb.ToString()));
		}

		static Encoding ShiftJis()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			return Encoding.GetEncoding("shift_jis");
		}
	}

	public partial class World
	{
		/// <summary>mst_help.csv rows (システム → ヘルプ).</summary>
		public List<string> Helps = new List<string>
		{
			"移動,\"画面左下のスティックで歩きます。\nスワイプでカメラが回ります。\"",
			"戦闘,\"モンスターをタッチして狙い、\nもう一度タッチか決定で攻撃します。\"",
			"チャット,\"チャットボタンで文字を入力します。\n/で始まる文字はコマンドです。\"",
		};
		/// <summary>mst_help_status.csv rows (ステータス's help pages).</summary>
		public List<string> StatusHelps = new List<string>
		{
			"\"STR：攻撃力が上がります。\nVIT：HPと防御力が上がります。\nINT：魔法攻撃力とSPが上がります。\"",
			"\"AGI：攻撃の速さと回避が上がります。\nDEX：命中が上がります。\nLUK：クリティカルが出やすくなります。\"",
		};
		/// <summary>mst_help_job.csv rows (ステータス's job list).</summary>
		public List<string> JobHelps = new List<string>
		{
			"1,\"剣で戦う職業。\nHPが高い。\"",
			"18,\"冒険を始めたばかりの者。\"",
		};
		/// <summary>mst_effect_move.csv rows.</summary>
		public List<string> EffectMoves = new List<string>
		{
			"#id,name,from,end,fromScale,endScale,speed,frameScale,fromTraceBones,billboardX,billboardY,comment,runout,particleCount",
			"1,move,0,1,1.0,1.0,1.0,1.0,0,1,1,,0,1",
		};
		/// <summary>mst_effect_motion_synchro.csv rows.</summary>
		public List<string> EffectMotionSynchros = new List<string>
		{
			"#id,scale,traceIds,billboardX,billboardY",
			"1,1.0,0,1,1",
			// PCMountAction's casting effect.
			"2,1.0,0,1,1",
		};
		/// <summary>mst_effect_particle.csv rows.</summary>
		public List<string> EffectParticles = new List<string>
		{
			"#id,position,traceIds,scale,randomScale,speed,gravity,randomDegree,baseAngle,randomAngle,billboardX,billboardY,particleCount",
			"1,0,0,1.0,0.0,1.0,0.0,0.0,0.0,0.0,1,1,1",
		};
	}
}
