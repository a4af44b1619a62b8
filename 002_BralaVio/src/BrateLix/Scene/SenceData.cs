namespace BrateLix.Scene
{
    /// <summary>
    /// 场景数据
    /// </summary>
    public struct SenceData
    {
        public int Id;
        /// <summary>
        /// 场景名称
        /// </summary>
        public string Name;
        public string ConfigFilePath;
    }
}
