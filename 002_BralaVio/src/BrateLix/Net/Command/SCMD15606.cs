// Player-info reply (game server). Reply keys: "userinfo": the player row as BaseCommand.PaseUserInfo reads it (with weapon, optional addtion_attribute, goods, skills).
using LitJson;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Net.Command
{
    public class SCMD15606 : BaseCommand
    {
        public PlayerBaseVo userInfo;

        public override void PaseData(JsonData data)
        {
            userInfo = PaseUserInfo(data);
        }
    }
}
