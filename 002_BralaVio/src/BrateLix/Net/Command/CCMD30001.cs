// Report the tutorial step; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD30001 : BaseCommand
    {
        public int step;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["step"] = step.ToString();
            return form;
        }
    }
}
