/*
 * Builds the category 17, command 11 request that carries one room id string. It only logs the
 * result and error of the reply, and reports completion through isEnd.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class ArenaReenterSet : DataSetProtocol
    {
        /// <summary>
        /// Public completion flag. It starts false and turns true only in dispose, not when the
        /// reply is parsed.
        /// </summary>
        public bool isEnd;

        private string mRoomIdStr;

        public ArenaReenterSet(string roomIdStr)
        {
            base.category = 17;
            base.command = 11;
            this.mRoomIdStr = roomIdStr;
            this.isEnd = false;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeUTF(this.mRoomIdStr);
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
            // The reply has nothing past the shared result and error bytes, so nothing more is
            // read from dis.
            Tools.trace("result=" + this.result.ToString());
            Tools.trace("error=" + this.error.ToString());
        }

        public override void dispose()
        {
            this.isEnd = true;
        }
    }
}
