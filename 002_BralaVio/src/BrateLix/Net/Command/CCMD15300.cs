// Bet / draw: box type, times (1 one, 2 ten), cost type; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15300 : BaseCommand
    {
        public int type;
        public int num;
        public int costtype;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["type"] = type.ToString();
            form["num"] = num.ToString();
            form["costtype"] = costtype.ToString();
            return form;
        }
    }
}
