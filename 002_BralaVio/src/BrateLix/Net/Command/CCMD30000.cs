// Credit a recharge of cash shop item id; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD30000 : BaseCommand
    {
        public int id;
        public string paykey = string.Empty;
        public string security = string.Empty;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["id"] = id.ToString();
            form["paykey"] = paykey;
            form["security"] = security;
            return form;
        }
    }
}
