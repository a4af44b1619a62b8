// Friend apply of uid: seen (type 0), accept (1), refuse (2); paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15603 : BaseCommand
    {
        public int type;
        public int uid;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["type"] = type.ToString();
            form["uid"] = uid.ToString();
            return form;
        }
    }
}
