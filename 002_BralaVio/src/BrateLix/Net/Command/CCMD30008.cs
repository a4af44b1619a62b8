// Action log entry; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD30008 : BaseCommand
    {
        public string action = string.Empty;
        public string param = string.Empty;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["action"] = action;
            form["param"] = param;
            return form;
        }
    }
}
