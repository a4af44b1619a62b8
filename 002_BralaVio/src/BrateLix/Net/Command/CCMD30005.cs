// Claim a drop by its code, price paid; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD30005 : BaseCommand
    {
        public string code = string.Empty;
        public string price = "0";

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["code"] = code;
            form["price"] = price;
            return form;
        }
    }
}
