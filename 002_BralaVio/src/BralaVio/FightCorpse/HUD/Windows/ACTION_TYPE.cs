namespace BralaVio.FightCorpse.HUD.Windows
{
    public enum ACTION_TYPE
    {
        JINZHAN,
        //滚动
        GUNDONG,
        //瞬步
        STUTTER,
        //投掷
        GRENADE,
        //复位
        RESET,
        //切换武器
        SWITCH_WEAPON,
        HUG_PRO
    }

}
