/*
 * Decodes one hair colour entry: id, name, a create flag that is true only when its byte equals 1,
 * then a boxed texture file id.
 */
using java.io;

namespace com.garnorex.ellicia.network.model
{
public class MasterHairColor
{

	public MasterHairColor()
	{
	}

	public void read(DataInputStream dis)
	{
		id = dis.readInt();
		name = dis.readUTF();
		isCreate = 1 == dis.readByte();
		textureFileId = new Integer(dis.readInt());
	}

	public int id;

	public string name;

	public Integer textureFileId;

	public bool isCreate;
}
}
