// Compose num of material id; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15307 : BaseCommand
    {
        public int id;
        public int num;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["id"] = id.ToString();
            form["num"] = num.ToString();
            return form;
        }
    }
}
