// Submit the picked challenge drops; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD30010 : BaseCommand
    {
        public string goods_str = string.Empty;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["goods_str"] = goods_str;
            return form;
        }
    }
}
