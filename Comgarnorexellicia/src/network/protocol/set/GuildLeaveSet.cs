/*
 * Sends a category 9, command 6 request that has only the request header and no body. The reply
 * carries nothing past result and error.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.network.protocol;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class GuildLeaveSet : DataSetProtocol
    {
        public GuildLeaveSet()
        {
            base.category = 9;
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
