// Claim the collection award of goods_id; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD30004 : BaseCommand
    {
        public int goods_id;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["goods_id"] = goods_id.ToString();
            return form;
        }
    }
}
