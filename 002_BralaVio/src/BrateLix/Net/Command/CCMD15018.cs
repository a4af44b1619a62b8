// Get shop goods; no fields.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15018 : BaseCommand
    {
        public override Dictionary<string, string> paramData()
        {
            // Returns a new empty form on each call, so callers can add entries without changing
            // later requests.
            return new Dictionary<string, string>();
        }
    }
}
