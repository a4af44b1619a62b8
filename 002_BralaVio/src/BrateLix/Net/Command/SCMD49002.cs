// Arena-challenge reply (game server, 49002; also 59004, which reads nothing). Reply keys: "arena_id", "userinfo": the opponent's row as BaseCommand.PaseUserInfo reads it.
using LitJson;
using BrateLix.Scene.VO.Player;

namespace BrateLix.Net.Command
{
    public class SCMD49002 : BaseCommand
    {
        public int arena_id;
        public PlayerBaseVo userInfo;

        public override void PaseData(JsonData data)
        {
            if (data.Keys.Contains("arena_id"))
            {
                arena_id = ReadInt(data["arena_id"]);
            }
            userInfo = PaseUserInfo(data);
        }
    }
}
