/*
 * Decodes one face entry in a fixed order: id, name, sex, create flag, then the model and texture
 * file ids boxed as Integer.
 */
using java.io;

namespace com.garnorex.ellicia.network.model
{
public class MasterFace
{

	public MasterFace()
	{
	}

	public void read(DataInputStream dis)
	{
		id = dis.readInt();
		name = dis.readUTF();
		sex = dis.readByte();
		// Only a byte equal to 1 reads as true; every other value reads as false.
		isCreate = 1 == dis.readByte();
		modelFileId = new Integer(dis.readInt());
		textureFileId = new Integer(dis.readInt());
	}

	public int id;

	public string name;

	public int sex;

	public Integer modelFileId;

	public Integer textureFileId;

	public bool isCreate;
}
}
