namespace com.garnorex.ellicia.character
{
	/// <summary>
	/// Character kinds as AllCharacterList.findName takes them.
	/// </summary>
	public class CharacterType
	{
		public const sbyte PC = CharacterBase.TYPE_PLAYER;
		public const sbyte MONSTER = CharacterBase.TYPE_MONSTER;
		public const sbyte NPC = CharacterBase.TYPE_NPC;
	}
}
