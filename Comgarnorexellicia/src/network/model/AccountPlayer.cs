/*
 * Holds one account character's summary decoded from a binary stream, along with its equipped and
 * avatar gear. read fills every field in the order the fields arrive on the wire.
 */
using com.garnorex.ellicia.master.item;
using java.io;

namespace com.garnorex.ellicia.network.model
{
public class AccountPlayer
{

	public void read(DataInputStream dis)
	{
		id = dis.readUTF();
		name = dis.readUTF();
		sex = dis.readByte();
		hairId = dis.readInt();
		hairColorId = dis.readInt();
		faceId = dis.readInt();
		fieldId = dis.readInt();
		// Level and job level are unsigned shorts, so each ranges from 0 to 65535.
		level = dis.readUnsignedShort();
		jobId = dis.readInt();
		jobLevel = dis.readUnsignedShort();
		// Each gear count is one unsigned byte, from 0 to 255. sex must already be read, because
		// every gear entry is built with it.
		equipMasters = new MasterEquipment[dis.readUnsignedByte()];
		for(int i = 0; i < equipMasters.Length; i++)
		{
			equipMasters[i] = MasterEquipment.createInstanceModel(sex, dis);
		}

		avatarMasters = new MasterEquipment[dis.readUnsignedByte()];
		for(int j = 0; j < avatarMasters.Length; j++)
		{
			avatarMasters[j] = MasterEquipment.createInstanceModel(sex, dis);
		}

	}

	public string id;

	public string name;

	public sbyte sex;

	public int hairId;

	public int hairColorId;

	public int faceId;

	public int fieldId;

	public int level;

	public int jobId;

	public int jobLevel;

	public MasterEquipment[] equipMasters;

	public MasterEquipment[] avatarMasters;
}
}
