/*
 * Sends one player id as a category 12, command 4 request, with no reply fields beyond result and
 * error.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class FriendExpelSet : DataSetProtocol
    {
        private string id;

        public FriendExpelSet(string id)
        {
            base.category = 12;
            base.command = 4;
            this.id = id;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                // A fixed byte of 1 comes before the id, the same shape as a count of one followed
                // by one id in the list requests.
                dos.writeByte(1);
                dos.writeUTF(this.id);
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
