/*
 * Pairs a character with a distance as a node in a singly linked chain.
 */
namespace com.garnorex.ellicia.character
{
	public class CharacterDistance
	{
		public CharacterBase character;

		public float distance;

		public CharacterDistance next;

		public CharacterDistance(CharacterBase ch, float dist)
		{
			character = ch;
			distance = dist;
			next = null;
		}
	}
}
