/*
 * Sends a room id string as a category 17, command 9 request and marks isEnd once the reply body
 * has been reached.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class FortBattleQuitSet : DataSetProtocol
    {
        public bool isEnd;

        private string mRoomIdStr;

        public FortBattleQuitSet(string roomIdStr)
        {
            base.category = 17;
            base.command = 9;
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
            Tools.trace("FortBattleQuitSet:getOriginalParameter()");
            Tools.trace("result=" + this.result.ToString());
            Tools.trace("error=" + this.error.ToString());
            // isEnd is raised here, not in dispose, whatever result and error say. If the header
            // or the two shared bytes fail to read, this method is never called and isEnd stays
            // false.
            this.isEnd = true;
        }

        public override void dispose()
        {
        }
    }
}
