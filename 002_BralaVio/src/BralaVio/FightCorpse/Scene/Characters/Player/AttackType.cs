namespace BralaVio.FightCorpse.Scene.Characters.Player
{
    public enum AttackType
    {
        /// <summary>
        /// 手动
        /// </summary>
        Menual = 1,
        /// <summary>
        /// 半自动-辅助自动
        /// </summary>
        HalfAuto =2,
        /// <summary>
        /// 全自动
        /// </summary>
        Auto=3
    }
}
