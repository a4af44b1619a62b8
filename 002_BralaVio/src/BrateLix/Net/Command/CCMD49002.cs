// Arena: challenge player uid (fid: the fight record to revenge); paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD49002 : BaseCommand
    {
        public int uid;
        public int fid;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["uid"] = uid.ToString();
            form["fid"] = fid.ToString();
            return form;
        }
    }
}
