/*
 * Sends one int field id as a category 6, command 2 request. The reply has nothing past result and
 * error, and isEnd shows whether the object has been disposed.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class FieldCheckSet : DataSetProtocol
    {
        private int fieldId;

        /// <summary>
        /// Starts false and becomes true only in dispose.
        /// </summary>
        public bool isEnd;

        public FieldCheckSet(int fieldId)
        {
            base.category = 6;
            base.command = 2;
            this.fieldId = fieldId;
            this.isEnd = false;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeInt(this.fieldId);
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
            this.isEnd = true;
        }
    }
}
