/*
 * Reads one fort battle arena record: arena id, team count, then one start position per team with
 * a field id, a team byte, and x, y, z and direction floats.
 */
using DataInputStream = java.io.DataInputStream;

namespace com.garnorex.ellicia.master
{
	public class MasterFortBattle
	{
		public int arenaId;

		public int numberOfTeams;

		public FortBattleStartPosition[] startPosition;

		public void read(DataInputStream dis)
		{
			arenaId = dis.readInt();
			numberOfTeams = dis.readInt();
			// numberOfTeams sets both the array size and the loop, so it must match the records
			// that follow in the stream.
			startPosition = new FortBattleStartPosition[numberOfTeams];

			for (int i = 0; i < numberOfTeams; i++)
			{
				startPosition[i] = new FortBattleStartPosition();
				startPosition[i].fieldId = dis.readInt();
				startPosition[i].teamNumber = dis.readByte();
				startPosition[i].x = dis.readFloat();
				startPosition[i].y = dis.readFloat();
				startPosition[i].z = dis.readFloat();
				startPosition[i].direction = dis.readFloat();
			}
		}
	}

	public class FortBattleStartPosition
	{
		public int fieldId;

		public int teamNumber;

		public float x;

		public float y;

		public float z;

		public float direction;
	}
}
