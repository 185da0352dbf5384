// Stands in for the game server's delivery to one character: pushes queued for a character (invitations, chat lines, pickups, party and trade boxes) that its next TCP reply carries, and the lookups that address them.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public partial class World
	{
		/// <summary>A push on its way: a list push (int n + records) keeps adding records; a whole one is its body.</summary>
		class Pending
		{
			public short Category;
			public short Command;
			public int Count;
			public JavaWriter Records = new JavaWriter();
			public byte[] Whole;
		}

		readonly Dictionary<Character, List<Pending>> outbox = new Dictionary<Character, List<Pending>>();

		/// <summary>
		/// Queues one record of a push whose body is int n + n records (5/19, 5/39, 5/55, 5/36...); records of one
		/// kind waiting for the same character go out as one push, as the client keeps only the last push of a kind.
		/// </summary>
		public void Push(Character to, int category, int command, Action<JavaWriter> record)
		{
			lock (outbox)
			{
				List<Pending> list = Outgoing(to);
				Pending p = list.Find(x => x.Category == category && x.Command == command && x.Whole == null);
				if (p == null)
				{
					list.Add(p = new Pending { Category = (short)category, Command = (short)command });
				}
				p.Count++;
				record(p.Records);
			}
		}

		/// <summary>Queues a push whose body is whole (a list that replaces the last one, such as 8/3 or 11/5); one of its kind still waiting is dropped.</summary>
		public void PushWhole(Character to, int category, int command, byte[] body)
		{
			lock (outbox)
			{
				List<Pending> list = Outgoing(to);
				list.RemoveAll(x => x.Category == category && x.Command == command);
				list.Add(new Pending { Category = (short)category, Command = (short)command, Whole = body });
			}
		}

		List<Pending> Outgoing(Character to)
		{
			List<Pending> list;
			if (!outbox.TryGetValue(to, out list))
			{
				outbox[to] = list = new List<Pending>();
			}
			return list;
		}

		/// <summary>The pushes waiting for a character, taken out of its outbox.</summary>
		public List<Push> TakePushes(Character c)
		{
			List<Push> pushes = new List<Push>();
			lock (outbox)
			{
				List<Pending> list;
				if (!outbox.TryGetValue(c, out list))
				{
					return pushes;
				}
				foreach (Pending p in list)
				{
					JavaWriter b = new JavaWriter();
					if (p.Whole != null)
					{
						b.WriteBytes(p.Whole);
					}
					else
					{
						b.WriteInt(p.Count);
						b.WriteBytes(p.Records.ToArray());
					}
					pushes.Add(new Push { Category = p.Category, Command = p.Command, Body = b.ToArray() });
				}
				outbox.Remove(c);
			}
			return pushes;
		}

		/// <summary>The character of that name (names are unique), or null.</summary>
		public Character CharacterByName(string name)
		{
			lock (playerSync)
			{
				return characters.Find(c => c.Name == name);
			}
		}

		/// <summary>The characters being played now.</summary>
		public List<Character> PlayingCharacters()
		{
			lock (playerSync)
			{
				return new List<Character>(playing.Values);
			}
		}

		/// <summary>Whether the character is the one its account plays now.</summary>
		public bool IsPlaying(Character c)
		{
			return c != null && PlayingCharacter(c.Owner) == c;
		}
	}
}
