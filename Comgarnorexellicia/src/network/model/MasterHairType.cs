/*
 * Decodes one hair type entry: id, name, sex, a create flag that is true only for a byte of 1,
 * then a boxed model file id.
 */
using java.io;

namespace com.garnorex.ellicia.network.model
{
public class MasterHairType
{

	public MasterHairType()
	{
	}

	public void read(DataInputStream dis)
	{
		id = dis.readInt();
		name = dis.readUTF();
		sex = dis.readByte();
		isCreate = 1 == dis.readByte();
		modelFileId = new Integer(dis.readInt());
	}

	public int id;

	public string name;

	public int sex;

	public Integer modelFileId;

	public bool isCreate;
}
}
