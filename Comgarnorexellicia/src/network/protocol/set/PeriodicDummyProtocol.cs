/*
 * A periodic request with no body. set raises a flag and isSet reports it. setParameter writes
 * only the header of category 1, command 2, and dispose lowers the flag again.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.network.protocol;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class PeriodicDummyProtocol : PeriodicDataSetProtocol
    {
        private bool isConnect;

        public PeriodicDummyProtocol()
        {
            base.category = 1;
            base.command = 2;
            this.isConnect = false;
        }

        public void @set()
        {
            this.isConnect = true;
        }

        public override bool isSet()
        {
            return this.isConnect;
        }

        /// <summary>
        /// Has nothing to stage, since this request carries no ids or other body.
        /// </summary>
        public override void setSendData()
        {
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

        protected override void getOriginalParameter(DataInputStream dis)
        {
        }

        public override void dispose()
        {
            // After this, isSet returns false until set is called again.
            this.isConnect = false;
        }
    }
}
