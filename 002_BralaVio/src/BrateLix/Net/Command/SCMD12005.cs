// Enter-scene reply: result, sceneid, revivecost and the drop pools: drop (goods per monster, 0 = none), tdrop and odrop ([{code, drop_id, items}]).
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.VO;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// Enter-scene reply. SCMD30009 inherits it, so any change to the pool parsing here also
    /// changes the challenge drop-pool reply.
    /// </summary>
    public class SCMD12005 : BaseCommand
    {
        public int result;
        public int sceneid;
        public int reviveCost;
        public List<int> dropList = new List<int>();
        public List<TDropVO> tdropList = new List<TDropVO>();
        public List<TDropVO> overDropList = new List<TDropVO>();

        public override void PaseData(JsonData data)
        {
            // The three scalar keys are optional and checked one by one; a missing key leaves its
            // field at 0.
            if (data.Keys.Contains("result"))
            {
                result = ReadInt(data["result"]);
            }
            if (data.Keys.Contains("sceneid"))
            {
                sceneid = ReadInt(data["sceneid"]);
            }
            if (data.Keys.Contains("revivecost"))
            {
                reviveCost = ReadInt(data["revivecost"]);
            }
            // "drop" is kept only when it is a JSON array. Entries are appended in server order,
            // so dropList index i matches the i-th monster: [3, 0, 7] gives dropList [3, 0, 7].
            if (data.Keys.Contains("drop") && data["drop"] != null && data["drop"].IsArray)
            {
                for (int i = 0; i < data["drop"].Count; i++)
                {
                    dropList.Add(ReadInt(data["drop"][i]));
                }
            }
            // tdrop and odrop share one parser. The lists are only ever appended to, so calling
            // PaseData twice on the same object would hold both replies' pools.
            PaseTDropList(data, "tdrop", tdropList);
            PaseTDropList(data, "odrop", overDropList);
        }

        /// <summary>
        /// Appends one TDropVO per array element. A missing, null or non-array value leaves the
        /// list as it was. Every element must carry code, drop_id and items, which are read without
        /// checks.
        /// </summary>
        private void PaseTDropList(JsonData data, string key, List<TDropVO> list)
        {
            if (!data.Keys.Contains(key) || data[key] == null || !data[key].IsArray)
            {
                return;
            }
            for (int i = 0; i < data[key].Count; i++)
            {
                TDropVO vo = new TDropVO();
                vo.code = ReadString(data[key][i]["code"]);
                vo.drop_id = ReadInt(data[key][i]["drop_id"]);
                vo.itemStr = ReadString(data[key][i]["items"]);
                list.Add(vo);
            }
        }
    }
}
