/*
 * Applies fort battle events from the stream to a static FieldFortBattle, which setFieldFortBattle
 * must register before parse can change it. parse reads a count and then a type byte for each
 * entry. Type 1 sets a team's destroyed crystal count with effects, and type 2 ends the game with
 * the winner team.
 */
using java.io;
using com.garnorex.ellicia.fieldwork;

namespace com.garnorex.ellicia.network.protocol.request
{
	public abstract class FortBattleGeneralRequest
	{
		private static FieldFortBattle mFieldFortBattle;

		public static bool parse(DataInputStream dis)
		{
			int count = dis.readInt();
			for (int i = 0; i < count; i++)
			{
				switch (dis.readByte())
				{
				case 1:
				{
					int teamNumber = dis.readByte();
					int destroyedCrystal = dis.readByte();
					if (mFieldFortBattle != null)
					{
						// Team numbers start at 1, so team 1 maps to teamInfo[0].
						mFieldFortBattle.teamInfo[teamNumber - 1].setDestroyedCrystal(destroyedCrystal, effectFlag: true);
					}
					break;
				}
				case 2:
				{
					// A winner arriving with no active battle is only traced. Its byte is still
					// read to keep the stream aligned, and gameSet runs for any registered battle,
					// active or not.
					if (mFieldFortBattle == null || !mFieldFortBattle.isActive)
					{
						Tools.trace("received winner team , but fieldFortBattle is not active");
					}
					int winnerTeam = dis.readByte();
					if (mFieldFortBattle != null)
					{
						mFieldFortBattle.gameSet(winnerTeam);
					}
					break;
				}
				}
			}
			return true;
		}

		public static void setFieldFortBattle(FieldFortBattle _fieldFortBattle)
		{
			mFieldFortBattle = _fieldFortBattle;
		}
	}
}
