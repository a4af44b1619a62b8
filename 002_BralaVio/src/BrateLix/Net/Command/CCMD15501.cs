// Send a chat message (also the bet broadcast 30006); paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15501 : BaseCommand
    {
        public int type;
        public string message = string.Empty;
        public string goodsInfo = string.Empty;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["type"] = type.ToString();
            form["message"] = message;
            form["goodsInfo"] = goodsInfo;
            return form;
        }
    }
}
