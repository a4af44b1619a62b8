// Enter scene: city, map, difficulty model (1-3), helper friend; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD12005 : BaseCommand
    {
        public int cityId;
        public int mapId;
        public int model;
        public int friendId;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["cityId"] = cityId.ToString();
            form["mapId"] = mapId.ToString();
            form["model"] = model.ToString();
            form["friendId"] = friendId.ToString();
            return form;
        }
    }
}
