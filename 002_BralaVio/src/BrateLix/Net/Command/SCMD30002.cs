// Goods-detail reply (game server). Reply keys: "goodsinfo": one goods row with every key of BaseCommand.PaseGoodsInfo.
using LitJson;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Net.Command
{
    public class SCMD30002 : BaseCommand
    {
        public GoodsInfo goodsInfo;

        public override void PaseData(JsonData data)
        {
            if (data.Keys.Contains("goodsinfo"))
            {
                goodsInfo = PaseGoodsInfo(data["goodsinfo"]);
            }
        }
    }
}
