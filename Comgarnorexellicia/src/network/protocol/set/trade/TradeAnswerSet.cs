/*
 * Sends a trade yes-or-no answer as a single byte in a category 11, command 2 request. The reply
 * carries nothing past result and error.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set.trade
{
    public class TradeAnswerSet : DataSetProtocol
    {
        /// <summary>
        /// Set before setParameter runs. True is written as 1, and false, its starting value, as 0.
        /// </summary>
        public bool isAnswer;

        public TradeAnswerSet()
        {
            this.isAnswer = false;
            base.category = 11;
            base.command = 2;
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
