/*
 * Sends a room id string as a category 17, command 6 request and only logs the result and error of
 * the reply.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class FortBattleStartSet : DataSetProtocol
    {
        private string roomIdStr;

        public FortBattleStartSet(string _roomIdStr)
        {
            base.category = 17;
            base.command = 6;
            this.roomIdStr = _roomIdStr;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeUTF(this.roomIdStr);
            }
            catch (Exception exception)
            {
                ExMethod.printStackTrace(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// No field is set from the reply. The base class result and error are the only outcome,
        /// and there is no completion flag on this object.
        /// </summary>
        protected override void getOriginalParameter(DataInputStream dis)
        {
            Tools.trace("FortBattleStartSet:getOriginalParameter()");
            Tools.trace("result=" + this.result.ToString());
            Tools.trace("error=" + this.error.ToString());
        }

        public override void dispose()
        {
        }
    }
}
