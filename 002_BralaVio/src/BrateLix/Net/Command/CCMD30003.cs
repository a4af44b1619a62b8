// Claim the star award star of city cityId; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD30003 : BaseCommand
    {
        public int cityId;
        public int star;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["cityId"] = cityId.ToString();
            form["star"] = star.ToString();
            return form;
        }
    }
}
