/*
 * Sends an on or off flag byte and a player id string as a category 8, command 9 request.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class PartySynchronizeSet : DataSetProtocol
    {
        private bool isSynchronize;

        private string id;

        public PartySynchronizeSet(bool isSynchronize, string id)
        {
            base.category = 8;
            base.command = 9;
            this.isSynchronize = isSynchronize;
            // When the flag is off the id argument is ignored and an empty string is sent.
            // Example: (false, "p1") writes 0 then "", and (true, "p1") writes 1 then "p1".
            if (isSynchronize)
            {
                this.id = id;
                return;
            }
            this.id = "";
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeByte((this.isSynchronize ? 1 : 0));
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
