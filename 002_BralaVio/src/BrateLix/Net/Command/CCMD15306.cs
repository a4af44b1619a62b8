// Sell (type 1) or decompose (type 2) the goods in goodsIdList, goodsNumList of each; paramData gives the fields as form fields of the same name, lists joined by '|'.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15306 : BaseCommand
    {
        public int type;
        public List<int> goodsIdList = new List<int>();
        public List<int> goodsNumList = new List<int>();

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["type"] = type.ToString();
            form["goodsIdList"] = string.Join("|", goodsIdList);
            form["goodsNumList"] = string.Join("|", goodsNumList);
            return form;
        }
    }
}
