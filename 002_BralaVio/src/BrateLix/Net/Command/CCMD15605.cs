// Give love to friend uid; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15605 : BaseCommand
    {
        public int uid;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["uid"] = uid.ToString();
            return form;
        }
    }
}
