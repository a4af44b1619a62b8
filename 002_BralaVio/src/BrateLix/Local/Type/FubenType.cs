using System;

namespace BrateLix.Local.Type
{
    public class FubenType
    {
        /// <summary>
        /// 勇闯副本
        /// </summary>
        public const int MODEL_1 = 1;
        /// <summary>
        /// 副本挑战
        /// </summary>
        public const int MODEL_2 = 2;
        /// <summary>
        /// 无限挑战
        /// </summary>
        public const int MODEL_3 = 3;
    }
}
