/*
 * Sends a monster id with an x and z position and a count as a category 7, command 3 request. The
 * reply has nothing past result and error.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class MonsterCreate2Set : DataSetProtocol
    {
        private int mobId;

        private float x;

        private float z;

        private int count;

        public MonsterCreate2Set(int mobId, float x, float z, int count)
        {
            base.category = 7;
            base.command = 3;
            this.mobId = mobId;
            this.x = x;
            this.z = z;
            this.count = count;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeInt(this.mobId);
                dos.writeFloat(this.x);
                dos.writeFloat(this.z);
                // The fields go out in a fixed order: the int id, the two floats, then the count
                // as a single byte.
                dos.writeByte(this.count);
            }
            catch (Exception exception)
            {
                ExMethod.printStackTrace(exception);
                return false;
            }
            return true;
        }

        protected override void getOriginalParameter(DataInputStream dis)
        {
        }

        public override void dispose()
        {
        }
    }
}
