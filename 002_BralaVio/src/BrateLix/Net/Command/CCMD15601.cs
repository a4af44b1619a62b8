// Search players by keyword; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15601 : BaseCommand
    {
        public string keyword = string.Empty;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["keyword"] = keyword;
            return form;
        }
    }
}
