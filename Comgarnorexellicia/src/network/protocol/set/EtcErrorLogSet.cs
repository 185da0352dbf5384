/*
 * Sends one error report, an int code and a name string, as a category 1, command 3 request; the
 * reply body is only traced.
 */
using System;
using com.garnorex.ellicia.master;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class EtcErrorLogSet : DataSetProtocol
    {
        private int code;

        private string name;

        public EtcErrorLogSet(int code, string name)
        {
            base.category = 1;
            base.command = 3;
            this.code = code;
            this.name = name;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                // A fixed byte of 1 precedes the code, the same shape as the single-id requests
                // here, where a byte of 1 precedes one id.
                dos.writeByte(1);
                dos.writeInt(this.code);
                string text = this.name;
                // Names over 200 characters go through ExMethod.substring(text, 0, 200) before
                // writing. A null name throws here, and setParameter returns false.
                if (text.Length > 200)
                {
                    text = ExMethod.substring(text, 0, 200);
                }
                dos.writeUTF(text);
                // The console line is printed only when MasterData.GM_LEVEL is above zero.
                if (MasterData.GM_LEVEL > 0)
                {
                    SystemTool.println("エラーログ送信");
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
            Tools.trace("getOriginalParameter");
        }

        public override void dispose()
        {
        }
    }
}
