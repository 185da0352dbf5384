/*
 * Sends one member id as a category 9, command 9 request. The reply carries nothing past result
 * and error.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.network.protocol;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class GuildSubMasterDeleteSet : DataSetProtocol
    {
        private string id;

        public GuildSubMasterDeleteSet(string id)
        {
            base.category = 9;
            base.command = 9;
            this.id = id;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                // A fixed byte of 1 precedes the id, the same shape as a count of one followed by
                // one id.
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
