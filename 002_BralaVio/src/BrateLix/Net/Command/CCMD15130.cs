// Polish goods gid (type 1-3); paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15130 : BaseCommand
    {
        public int gid;
        public int type;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["gid"] = gid.ToString();
            form["type"] = type.ToString();
            return form;
        }
    }
}
