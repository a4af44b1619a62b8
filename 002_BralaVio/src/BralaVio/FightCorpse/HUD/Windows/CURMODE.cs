namespace BralaVio.FightCorpse.HUD.Windows
{
    public enum CURMODE
    {
        /// <summary>
        /// 普通模式
        /// </summary>
        NORMAL,
        /// <summary>
        /// 销毁模式
        /// </summary>
        SALE,
        /// <summary>
        /// 拆分模式
        /// </summary>
        DECOM,
        /// <summary>
        /// 合成模式
        /// </summary>
        COMPOSE
    }
}
