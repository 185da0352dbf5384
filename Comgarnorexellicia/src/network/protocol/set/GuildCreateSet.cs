/*
 * Sends a guild name string as a category 9, command 1 request. Disposing it clears the name and
 * sets the scene's field menu isLock to false.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.framework.scene;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class GuildCreateSet : DataSetProtocol
    {
        private FieldScene fieldScene;

        private string guildName;

        public GuildCreateSet(FieldScene fs, string name)
        {
            this.fieldScene = fs;
            this.guildName = name;
            base.category = 9;
            base.command = 1;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeUTF(this.guildName);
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
            this.guildName = null;
            // fieldScene must still be non-null at dispose, since the flag is reached through
            // fieldScene.fieldMenu.
            this.fieldScene.fieldMenu.isLock = false;
        }
    }
}
