/*
 * Protobuf records for drops. DropVO holds an id, a type, an items list of ItemVO, droppro,
 * basepro, two message texts, a price, a modelId defaulting to "jinbi" and a payid. ItemVO carries
 * one entry's type, probability, num, goods_id, star and display texts. serverKey, gettime,
 * totalNum and isdrop have no ProtoMember and stay local.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.drop
{
    [ProtoContract]
    public class DropVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public List<ItemVO> items;

        [ProtoMember(4)]
        public int droppro;

        [ProtoMember(5)]
        public string msg1 = string.Empty;

        [ProtoMember(6)]
        public string msg2 = string.Empty;

        [ProtoMember(7)]
        public float price = 0;

        [ProtoMember(8)]
        public string modelId = "jinbi";

        [ProtoMember(9)]
        public int basepro = 0;

        [ProtoMember(10)]
        public string payid = string.Empty;

        public string serverKey = string.Empty;

        public ItemVO GetItemById(int id)
        {
            // items has no initializer and stays null until something assigns it. In that case the
            // lookup returns null instead of throwing.
            if (items == null) return null;
            foreach (ItemVO item in items)
            {
                // Linear scan that returns the first match. When two items share an id, only the
                // first is found. Because ItemVO.id defaults to 0, GetItemById(0) matches any item
                // whose id was never set.
                if (id == item.id) return item;
            }
            return null;
        }
    }

    [ProtoContract]
    public class ItemVO
    {
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public int probability;

        [ProtoMember(3)]
        public int num;

        [ProtoMember(4)]
        public int goods_id;

        [ProtoMember(5)]
        public int time;

        [ProtoMember(6)]
        public string modelId = "jinbi";

        [ProtoMember(7)]
        public int isshow = 0;

        [ProtoMember(8)]
        public int star = 0;

        [ProtoMember(9)]
        public int id = 0;

        [ProtoMember(10)]
        public string icon = string.Empty;

        [ProtoMember(11)]
        public string name = string.Empty;

        [ProtoMember(12)]
        public string skill = string.Empty;

        [ProtoMember(13)]
        public string skillpro = string.Empty;
        public float gettime = 0;

        public int totalNum = 0;

        public bool isdrop = false;
    }
}
