/*
 * Sends one member id as a category 9, command 7 request, with no reply fields beyond result and
 * error.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class GuildExpelSet : DataSetProtocol
    {
        private string id;

        public GuildExpelSet(string id)
        {
            base.category = 9;
            base.command = 7;
            this.id = id;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                // A fixed byte of 1 precedes the id, matching a count of one followed by one id in
                // the list requests.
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
