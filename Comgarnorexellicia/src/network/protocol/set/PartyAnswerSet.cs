/*
 * Sends a party yes-or-no answer as one byte in a category 8, command 5 request. No fields are
 * read from the reply beyond result and error.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.network.protocol;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class PartyAnswerSet : DataSetProtocol
    {
        /// <summary>
        /// Set before setParameter runs. True goes out as 1, and false, the starting value, as 0.
        /// </summary>
        public bool isAnswer;

        public PartyAnswerSet()
        {
            this.isAnswer = false;
            base.category = 8;
            base.command = 5;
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
