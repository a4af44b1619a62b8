// Account reply: the local account row (zb_user: accid, sn, accname, accountkey).
using BrateLix.Scene.Characters;
using LitJson;

namespace BrateLix.Net.Command
{
    public class SCMD90000 : BaseCommand
    {
        public AccountVo accountInfo = new AccountVo();
        public int sn;

        public override void PaseData(JsonData data)
        {
            accountInfo.accId = data["accid"];
            accountInfo.nickName = data["accname"];
            accountInfo.accountkey = ReadString(data["accountkey"]);
            sn = ReadInt(data["sn"]);
        }
    }
}
