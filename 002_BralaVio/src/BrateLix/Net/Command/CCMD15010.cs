// Get bag contents; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15010 : BaseCommand
    {
        public ushort a_bagId;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["a_bagId"] = a_bagId.ToString();
            return form;
        }
    }
}
