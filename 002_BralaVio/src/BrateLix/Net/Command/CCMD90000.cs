// Get the account of device id idfa; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD90000 : BaseCommand
    {
        public string idfa = string.Empty;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["idfa"] = idfa;
            return form;
        }
    }
}
