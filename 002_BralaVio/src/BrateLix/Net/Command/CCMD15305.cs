// Submit a dungeon result; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;

namespace BrateLix.Net.Command
{
    public class CCMD15305 : BaseCommand
    {
        public int cityId;
        public int mapId;
        public int areaId;
        public int score;
        public int star;
        /// <summary>
        /// This string is sent exactly as set, with no encoding or joining in this class, so the
        /// caller builds the whole value.
        /// </summary>
        public string goods_str = string.Empty;
        public int level;
        public int monster_num;

        /// <summary>
        /// All eight fields are always written, so unset ints go out as "0" and an unset goods_str
        /// as an empty value, unlike CCMD20001, which leaves out a zero version.
        /// </summary>
        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["cityId"] = cityId.ToString();
            form["mapId"] = mapId.ToString();
            form["areaId"] = areaId.ToString();
            form["score"] = score.ToString();
            form["star"] = star.ToString();
            form["goods_str"] = goods_str;
            form["level"] = level.ToString();
            form["monster_num"] = monster_num.ToString();
            return form;
        }
    }
}
