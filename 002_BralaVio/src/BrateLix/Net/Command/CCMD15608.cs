// Claim the award of task task_id; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15608 : BaseCommand
    {
        public int task_id;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["task_id"] = task_id.ToString();
            return form;
        }
    }
}
