// Version check: the client's stored resource version (0 before the first update, then no field); paramData gives it as form field "version".
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD20001 : BaseCommand
    {
        public int version;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            if (version != 0)
            {
                form["version"] = version.ToString();
            }
            return form;
        }
    }
}
