// Collect the attachment of mail id (-1: all); paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD61001 : BaseCommand
    {
        public int id;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["id"] = id.ToString();
            return form;
        }
    }
}
