// Sell/decompose reply: material ([{id, num}]) got from decomposing, summed per goods id.
using System.Collections.Generic;
using LitJson;
using BralaVio.FightCorpse.VO.Material;

namespace BrateLix.Net.Command
{
    public class SCMD15307 : BaseCommand
    {
        /// <summary>
        /// Keyed by goods id, so each material appears once however many times the server lists it.
        /// </summary>
        public Dictionary<int, MaterialDeComposeVO> materialDic = new Dictionary<int, MaterialDeComposeVO>();

        public override void PaseData(JsonData data)
        {
            if (!data.Keys.Contains("material") || data["material"] == null || !data["material"].IsArray)
            {
                return;
            }
            JsonData material = data["material"];
            for (int i = 0; i < material.Count; i++)
            {
                int id = ReadInt(material[i]["id"]);
                // The first entry of an id creates its VO; later entries with that id add to the
                // same num. For example, [{id:5,num:2},{id:5,num:3}] yields one VO for id 5 whose
                // num grew by 5.
                if (!materialDic.ContainsKey(id))
                {
                    MaterialDeComposeVO vo = new MaterialDeComposeVO();
                    vo.goods_id = id;
                    materialDic.Add(id, vo);
                }
                materialDic[id].num += ReadInt(material[i]["num"]);
            }
        }
    }
}
