/*
 * Holds one save point read from a binary stream: two int ids and a 3D position that create fills
 * in place.
 */
using com.tordetra.ui.util3d;
using java.io;

namespace com.garnorex.ellicia.network.model.field;

public class PlayerSavePoint
{
    public int fieldSavePointId;

    public Vector3D position;

    public int masterFieldId;

    public PlayerSavePoint()
    {
        position = new Vector3D();
    }

    /// <summary>
    /// The read order must match the stream: save point id, field id, then x, y and z floats. It
    /// differs from the field declaration order.
    /// </summary>
    public void create(DataInputStream dis)
    {
        fieldSavePointId = dis.readInt();
        masterFieldId = dis.readInt();
        position.setX(dis.readFloat());
        position.setY(dis.readFloat());
        position.setZ(dis.readFloat());
    }
}
