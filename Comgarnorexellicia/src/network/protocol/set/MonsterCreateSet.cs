/*
 * Sends one monster id as an int in a category 7, command 1 request. Unlike MonsterCreate2Set it
 * carries no position or count, and the reply has nothing past result and error.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class MonsterCreateSet : DataSetProtocol
    {
        private int mobId;

        public MonsterCreateSet(int mobId)
        {
            base.category = 7;
            base.command = 1;
            this.mobId = mobId;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeInt(this.mobId);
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
