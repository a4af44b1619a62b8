// Poll notices and chat since message id; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15500 : BaseCommand
    {
        public int type;
        public int id;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["type"] = type.ToString();
            form["id"] = id.ToString();
            return form;
        }
    }
}
