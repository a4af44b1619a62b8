// Info of player uid (type 1: as dungeon helper); paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15606 : BaseCommand
    {
        public int uid;
        public int type;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["uid"] = uid.ToString();
            form["type"] = type.ToString();
            return form;
        }
    }
}
