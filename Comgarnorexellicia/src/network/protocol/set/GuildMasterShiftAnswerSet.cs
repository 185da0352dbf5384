/*
 * Sends a guild yes-or-no answer as a single byte in a category 9, command 15 request. The reply
 * carries nothing past result and error.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class GuildMasterShiftAnswerSet : DataSetProtocol
    {
        /// <summary>
        /// Set before setParameter runs. True is written as 1, and false, which is the starting
        /// value, as 0.
        /// </summary>
        public bool isAnswer;

        public GuildMasterShiftAnswerSet()
        {
            this.isAnswer = false;
            base.category = 9;
            base.command = 15;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                if (this.isAnswer)
                {
                    dos.writeByte(1);
                }
                else
                {
                    dos.writeByte(0);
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
        }

        public override void dispose()
        {
        }
    }
}
