// Apply to add player uid as friend; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15602 : BaseCommand
    {
        public int uid;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["uid"] = uid.ToString();
            return form;
        }
    }
}
