namespace BrateLix.Scene.Skill
{
    /// <summary>
    /// 弹道标志
    /// </summary>
    public enum FLIGHT_TYPE
    {
        PLAYER_ATTACK,//玩家攻击
        PLAYER_BE_HIT,//玩家被攻击
    }
}
