// Mark the tasks task_ids read; paramData gives the fields as form fields of the same name, lists joined by '|'.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15609 : BaseCommand
    {
        public List<int> task_ids = new List<int>();

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["task_ids"] = string.Join("|", task_ids);
            return form;
        }
    }
}
