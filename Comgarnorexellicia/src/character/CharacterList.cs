/*
 * Keeps a doubly linked list of characters through CharacterBase.prev and next, with character as
 * the head. add appends at the tail, delete unlinks by id and disposes, clear disposes every
 * entry, and SetDistance refreshes each character's distance field.
 */
using com.tordetra.ui.util3d;
using com.garnorex.ellicia.util;
namespace com.garnorex.ellicia.character
{
	public class CharacterList
	{
		public CharacterBase character;

		public CharacterList()
		{
			character = null;
		}

		/// <summary>
		/// Walks to the tail on every call; newCh's own next is left untouched, so it must arrive
		/// unlinked.
		/// </summary>
		public void add(CharacterBase newCh)
		{
			if (character == null)
			{
				character = newCh;
				return;
			}
			for (CharacterBase characterBase = character; characterBase != null; characterBase = characterBase.next)
			{
				if (characterBase.next == null)
				{
					newCh.prev = characterBase;
					characterBase.next = newCh;
					break;
				}
			}
		}

		/// <summary>
		/// Matches by id string rather than by reference and removes only the first match,
		/// disposing the node found in the list; delCh.id must not be null or Equals throws.
		/// </summary>
		public void delete(CharacterBase delCh)
		{
			if (character == null)
			{
				return;
			}
			for (CharacterBase characterBase = character; characterBase != null; characterBase = characterBase.next)
			{
				if (delCh.id.Equals(characterBase.id))
				{
					if (characterBase.prev == null)
					{
						character = characterBase.next;
					}
					else
					{
						characterBase.prev.next = characterBase.next;
					}
					if (characterBase.next != null)
					{
						characterBase.next.prev = characterBase.prev;
					}
					characterBase.dispose();
					characterBase = null;
					break;
				}
			}
		}

		/// <summary>
		/// next is read before dispose because dispose clears the character's links.
		/// </summary>
		public virtual void clear()
		{
			for (CharacterBase characterBase = character; characterBase != null; )
			{
				CharacterBase next = characterBase.next;
				characterBase.dispose();
				if (next == null)
				{
					break;
				}
				characterBase = next;
			}
			character = null;
		}

		/// <summary>
		/// Uses the full 3D distance from Ppos to each character's position.
		/// </summary>
		public void SetDistance(Vector3D Ppos)
		{
			for (CharacterBase characterBase = character; characterBase != null; characterBase = characterBase.next)
			{
				characterBase.distance = VectorUtil.get3DLength(Ppos, characterBase.position);
			}
		}

		public void sort(Vector3D pos)
		{
			for (CharacterBase characterBase = character; characterBase != null; characterBase = characterBase.next)
			{
			}
		}

		/// <summary>
		/// Clears ch's links and then inserts it in ascending distance order; equal distances go
		/// after existing entries. Example: 5, 10 with 7 inserted gives 5, 7, 10.
		/// </summary>
		private void quickSort(CharacterBase ch)
		{
			ch.prev = (ch.next = null);
			if (character == null)
			{
				character = ch;
				return;
			}
			if (ch.distance < character.distance)
			{
				ch.next = character;
				character.prev = ch;
				character = ch;
				return;
			}
			for (CharacterBase characterBase = character; characterBase != null; characterBase = characterBase.next)
			{
				if (characterBase.next == null)
				{
					characterBase.next = ch;
					ch.prev = characterBase;
					break;
				}
				if (ch.distance < characterBase.next.distance)
				{
					ch.next = characterBase.next;
					ch.prev = characterBase;
					characterBase.next.prev = ch;
					characterBase.next = ch;
					break;
				}
			}
		}
	}
}
