// Friend list (type 0) or recommended players (type 3); paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15600 : BaseCommand
    {
        public int type;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["type"] = type.ToString();
            return form;
        }
    }
}
