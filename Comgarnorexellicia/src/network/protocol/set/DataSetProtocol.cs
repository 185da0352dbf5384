/*
 * Base for set requests. It reads the shared reply layout (response header, a result byte, an
 * error byte), then hands the rest of the stream to each subclass.
 */
using System;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public abstract class DataSetProtocol : GameServerProtocol
    {
        public bool result;

        public int error;

        protected abstract void getOriginalParameter(DataInputStream dis);

        public override bool getParameter(DataInputStream dis)
        {
            try
            {
                base.getResponseHeader(dis);
                // Only a byte equal to 1 counts as success; any other value gives false.
                this.result = (1 == dis.readByte());
                if (!this.result)
                {
                    Tools.trace("failed");
                }
                this.error = dis.readByte();
                // Subclasses read from the position right after the error byte. An exception there
                // also lands in the catch below and forces result to false.
                this.getOriginalParameter(dis);
            }
            catch (Exception exception)
            {
                Tools.trace("exception in DataSetProtocol:getParameter()");
                ExMethod.printStackTrace(exception);
                this.result = false;
                return false;
            }
            return true;
        }

        public override bool isAutoDispose()
        {
            return true;
        }
    }
}
