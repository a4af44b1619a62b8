// Challenge result, encrypted "wave|maxKill|monsters"; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD59003 : BaseCommand
    {
        public string result = string.Empty;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["result"] = result;
            return form;
        }
    }
}
