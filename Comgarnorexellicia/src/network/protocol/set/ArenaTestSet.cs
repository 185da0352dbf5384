/*
 * Sends the category 17, command 3 room request in one of two modes. It parses the reply into a
 * created room id and, for error 7, a remaining leave-penalty time. setParameter picks the payload
 * from mMode. getOriginalParameter runs after the base class has read the shared result and error
 * bytes.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class ArenaTestSet : DataSetProtocol
    {
        // mode: create a room in a field (sends the field id) or join a room (sends its id).
        public const int TYPE_CREATE = 1;

        public const int TYPE_JOIN = 2;

        public const int ERROR_NAME_NG = 2;

        public const int ERROR_NAME_BLANK = 3;

        public const int ERROR_NAME_LENGTH = 4;

        public const int ERROR_CONNECTION = 5;

        public const int ERROR_NUMBER_OF_PLAYERS = 6;

        public const int ERROR_LEAVE_PENALTY = 7;

        public const int ERROR_WRONG_ROOM = 8;

        public const int ERROR_BASE_LEVEL = 9;

        private FieldScene fieldScene;

        private int reminingLeavePenaltyTime;

        public bool isEnd;

        private int mMode;

        private int mFieldId;

        private string mRoomIdStr;

        /// <summary>
        /// Stays null unless the reply has result true; then it holds the string read from the
        /// reply.
        /// </summary>
        public string mCreatedIdStr;

        public ArenaTestSet(FieldScene fs, int mode, int fieldId, string roomIdStr)
        {
            this.fieldScene = fs;
            base.category = 17;
            base.command = 3;
            this.mMode = mode;
            this.mFieldId = fieldId;
            this.mRoomIdStr = roomIdStr;
            this.mCreatedIdStr = null;
            this.isEnd = false;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeByte(this.mMode);
                // Only mode 1 (TYPE_CREATE) sends the int field id. Every other value, TYPE_JOIN
                // included, sends the room id string instead.
                if (this.mMode == 1)
                {
                    dos.writeInt(this.mFieldId);
                }
                else
                {
                    dos.writeUTF(this.mRoomIdStr);
                }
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
            Tools.trace("result=" + this.result.ToString());
            Tools.trace("error=" + this.error.ToString());
            // Order matters: for error 7 (ERROR_LEAVE_PENALTY) the int is read before the room id
            // string, so a reply with both error 7 and result true carries the int first.
            if (this.error == 7)
            {
                this.reminingLeavePenaltyTime = dis.readInt();
            }
            if (this.result)
            {
                this.mCreatedIdStr = dis.readUTF();
            }
        }

        public override void dispose()
        {
            this.isEnd = true;
        }
    }
}
