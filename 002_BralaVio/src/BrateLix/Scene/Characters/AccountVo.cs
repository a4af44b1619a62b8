using LitJson;

namespace BrateLix.Scene.Characters
{
    // the player's account (zb_user: accid, accname, accountkey)
    public class AccountVo
    {
        public JsonData accId;
        public JsonData nickName;
        public string accountkey = string.Empty;
    }
}
