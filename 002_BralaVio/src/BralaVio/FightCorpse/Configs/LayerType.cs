namespace BralaVio.FightCorpse.Configs
{
    /// <summary>
    /// 画层类型
    /// </summary>
    public class LayerType
    {
        /// <summary>
        /// 角色默认层
        /// </summary>
        public static readonly int LayerDefault = 0;

        /// <summary>
        /// 角色特效层
        /// </summary>
        public static readonly int LayerTPFX = 1;

        /// <summary>
        /// 角色不绘制层
        /// </summary>
        public static readonly int LayerIgnore = 2;

        /// <summary>
        /// 水面层
        /// </summary>
        public static readonly int LayerWater = 4;

        /// <summary>
        /// 界面层
        /// </summary>
        public static readonly int LayerGUI = 8;

        /// <summary>
        /// 默认场景角色层
        /// </summary>
        public static readonly int LayerPlayer = 9;

        /// <summary>
        /// Terrain层
        /// </summary>
        public static readonly int LayerTerrain = 10;

        /// <summary>
        /// 寻路和怪物刷新点
        /// </summary>
        public static readonly int LayerMapSystem = 11;

        /// <summary>
        /// 2维坐标的3D模型层
        /// </summary>
        public static readonly int Layer3Din2D = 12;

        /// <summary>
        /// TOP层
        /// </summary>
        public static readonly int LayerTopGUI = 15;

        /// <summary>
        /// UI特效层
        /// </summary>
        public static readonly int LayerUIEffect = 16;

    }
}
