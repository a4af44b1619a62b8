// Equip (equip 1) or unequip (equip 2) goods gid; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15030 : BaseCommand
    {
        public int gid;
        public int equip;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["gid"] = gid.ToString();
            form["equip"] = equip.ToString();
            return form;
        }
    }
}
