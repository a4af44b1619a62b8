// Details of goods gid; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD30002 : BaseCommand
    {
        public int gid;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["gid"] = gid.ToString();
            return form;
        }
    }
}
