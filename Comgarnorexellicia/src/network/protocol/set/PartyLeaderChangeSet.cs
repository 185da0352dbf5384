/*
 * Sends one member id as a category 8, command 8 request. Unlike the expel requests, no leading
 * byte comes before the id.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class PartyLeaderChangeSet : DataSetProtocol
    {
        private string id;

        public PartyLeaderChangeSet(string id)
        {
            base.category = 8;
            base.command = 8;
            this.id = id;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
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
