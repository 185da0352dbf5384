/*
 * Sends one guild member's id as a category 9, command 13 request. It turns the reply into message
 * lines in FieldMenuGuildInfo.GuildMasterShiftString. On success it also sets
 * MasterShiftCheckInterval to 1 and stores the member's name on GuildMasterShiftCheck.
 */
using System;
using System.Runtime.CompilerServices;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui.menu.field;
using java.io;


namespace com.garnorex.ellicia.network.protocol.set
{
    public class GuildMasterShiftPacket : DataSetProtocol
    {
        private GuildMember Player;

        public GuildMasterShiftPacket(GuildMember member)
        {
            this.Player = member;
            base.category = 9;
            base.command = 13;
        }

        public override bool setParameter(DataOutputStream dos)
        {
            try
            {
                base.setRequestHeader(dos);
                dos.writeUTF(this.Player.id);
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
            // The success message names the member, says the request was sent, and says it is
            // cancelled without a reply within five minutes.
            if (this.result)
            {
                FieldMenuGuildInfo.GuildMasterShiftString = new string[]
                {
                    this.Player.name + "さんに",
                    "ｷﾞﾙﾄﾞﾏｽﾀｰ移行依頼を送信しました。",
                    "5分以内に返答がないとｷｬﾝｾﾙされます。"
                };
                FieldMenuGuildInfo.MasterShiftCheckInterval = 1;
                GuildMasterShiftCheck.M_TargetName = this.Player.name;
                return;
            }
            // Errors 2 to 5 each have their own text. They mean, in turn: already transferred,
            // target has left the guild, less than five minutes since the last transfer, and
            // target not logged in on the same server.
            switch (this.error)
            {
                case 2:
                    FieldMenuGuildInfo.GuildMasterShiftString = new string[]
                    {
                        "ﾏｽﾀｰ権限は、",
                        "すでに移行済みです。"
                    };
                    return;
                case 3:
                    FieldMenuGuildInfo.GuildMasterShiftString = new string[]
                    {
                        "移行先のﾒﾝﾊﾞｰは",
                        "ｷﾞﾙﾄﾞから脱退しています。"
                    };
                    return;
                case 4:
                    FieldMenuGuildInfo.GuildMasterShiftString = new string[]
                    {
                        "前回の移行から",
                        "5分以上経過してから",
                        "再度移行を行ってください。"
                    };
                    return;
                case 5:
                    FieldMenuGuildInfo.GuildMasterShiftString = new string[]
                    {
                        "移行先ﾒﾝﾊﾞｰが同じｻｰﾊﾞｰに",
                        "ﾛｸﾞｲﾝしていません。"
                    };
                    return;
            }
            // Any other error, including 0 and 1 with result false, gets the generic message to
            // wait and try again. Example: result false with error 4 shows the three-line wait
            // message and returns before reaching this.
            FieldMenuGuildInfo.GuildMasterShiftString = new string[]
            {
                "移行中にｴﾗｰが発生しました。",
                "少し時間をおいてから",
                "再度移行を行ってください。"
            };
        }

        public override void dispose()
        {
        }
    }
}
