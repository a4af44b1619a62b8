// Login: account key and server number; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD10000 : BaseCommand
    {
        public string accountkey = string.Empty;
        public int sn;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["accountkey"] = accountkey;
            form["sn"] = sn.ToString();
            return form;
        }
    }
}
