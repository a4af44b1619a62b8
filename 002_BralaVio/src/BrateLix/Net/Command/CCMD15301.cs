// Mount (type 1) or unmount (type 2) part pid in hole hole_num of weapon gid; paramData gives the fields as form fields of the same name, pid as part_id (NetManager puts the player id in pid).
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15301 : BaseCommand
    {
        public int gid;
        public int pid;
        public int hole_num;
        public int type;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["gid"] = gid.ToString();
            form["part_id"] = pid.ToString();
            form["hole_num"] = hole_num.ToString();
            form["type"] = type.ToString();
            return form;
        }
    }
}
