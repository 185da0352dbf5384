/*
 * Decodes one field entry from a stream: id, name and paths, an audio id, a region, a sync level,
 * then two length-prefixed id lists. A pair of count settings precedes each list. The reads carry
 * no tags, so create must consume exactly the bytes the sender wrote.
 */
using java.io;

namespace com.garnorex.ellicia.network.model
{
public class MasterField
{

	public MasterField()
	{
	}

	public void create(DataInputStream dis)
	{
		id = dis.readInt();
		name = dis.readUTF();
		systemPath = dis.readUTF();
		bgmId = new Integer(dis.readInt());
		regionId = dis.readInt();
		scriptPath = dis.readUTF();
		// An empty script path is stored as null, so callers test for null rather than for an
		// empty string.
		if("".Equals(scriptPath))
		{
			scriptPath = null;
		}
		// A signed short widened to int.
		fieldSyncLv = dis.readShort();
		// Setting 2 arrives before setting 1 on the wire.
		monsterCountSetting2 = dis.readInt();
		monsterCountSetting1 = dis.readInt();
		// Each list length is a 4-byte int; a length of zero gives an empty array, not null.
		int i = dis.readInt();
		monsterIds = new int[i];
		for(int j = 0; j < i; j++)
		{
			monsterIds[j] = dis.readInt();
		}

		npcCountSetting2 = dis.readInt();
		npcCountSetting1 = dis.readInt();
		i = dis.readInt();
		npcIds = new int[i];
		for(int k = 0; k < i; k++)
		{
			npcIds[k] = dis.readInt();
		}

	}

	public int id;

	public string name;

	public string systemPath;

	public Integer bgmId;

	public int regionId;

	public string scriptPath;

	public int fieldSyncLv;

	public int monsterCountSetting2;

	public int monsterCountSetting1;

	public int[] monsterIds;

	public int npcCountSetting2;

	public int npcCountSetting1;

	public int[] npcIds;
}
}
