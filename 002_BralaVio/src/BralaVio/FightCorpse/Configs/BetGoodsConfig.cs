/*
 * Loads the bet-activity reward table from a protobuf file into a dictionary keyed by activity
 * type, and serves one entry per type.
 */
using BralaVio.FightCorpse.VO;
using System.IO;
using BrateLix.LocalData;
using ProtoBuf;
using System.Collections.Generic;

namespace BralaVio.FightCorpse.Configs
{
    /// <summary>
    /// 2013年7月18日16:16:52
    /// 押注活动配置：押注活动奖励
    /// </summary>
    public class BetGoodsConfig
    {

        /// <summary>
        /// 单例 instance BetGoodsConfig
        /// </summary>
        private static readonly BetGoodsConfig _instance = new BetGoodsConfig();

        /// <summary>
        ///单例  instance BetGoodsConfig
        /// </summary>
        public static BetGoodsConfig Instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// 文本请求都初始化完成后调用初始化数据
        /// </summary>
        public void InitData()
        {
            using (Stream fileTxt = LocalDataManager.Instance.LoadProtoBufFile("betGoods.txt"))
            {
                dict = Serializer.Deserialize<Dictionary<int, BetGoodsConfigVo>>(fileTxt);
                fileTxt.Close();
                fileTxt.Dispose();
            }
        }

        /// <summary>
        /// Starts empty, so a lookup made before InitData returns null instead of throwing;
        /// InitData replaces the whole dictionary.
        /// </summary>
        private Dictionary<int, BetGoodsConfigVo> dict = new Dictionary<int, BetGoodsConfigVo>();
        /// <summary>
        /// 获取押注活动配置VO s
        /// </summary>
        /// <param name="type">活动类型</param>
        /// <returns></returns>
        public BetGoodsConfigVo GetBetGoodsConfig(int type)
        {
            // Returns null for a type that is missing from the table.
            return dict.ContainsKey(type) ? dict[type] : null;
        }

    }
}
