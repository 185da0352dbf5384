/*
 * Sends a category 8, command 6 request made of the request header alone. The reply carries
 * nothing past result and error.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.network.protocol;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class PartyLeaveSet : DataSetProtocol
    {
        public PartyLeaveSet()
        {
            base.category = 8;
            base.command = 6;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
            }
            catch (Exception exception)
            {
                ExMethod.printStackTrace(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nothing is read after the base class has read result and error.
        /// </summary>
        protected override void getOriginalParameter(DataInputStream dis)
        {
        }

        public override void dispose()
        {
        }
    }
}
