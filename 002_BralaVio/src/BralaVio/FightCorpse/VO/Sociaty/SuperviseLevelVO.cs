/*
 * Protobuf record for one level entry, with eleven members numbered 1 to 11, among them an icon
 * name, gold, cd, exp and a float ratio. SociatySuperviseVO indexes a list of these by level.
 * GetIcon passes icon to ResourcesManager.LoadGoodsIcon on every read and keeps no copy itself.
 */
using System.Xml.Serialization;
using ProtoBuf;
using BrateLix.Resources;

namespace BralaVio.FightCorpse.VO.Sociaty
{
    [ProtoContract]
    public class SuperviseLevelVO
    {
        [ProtoMember(1)]
        public int id = 0;

        [ProtoMember(2)]
        public string icon = string.Empty;

        [ProtoMember(3)]
        public int gold = 0;

        [ProtoMember(4)]
        public int sociatyLv = 0;

        [ProtoMember(5)]
        public int cd = 0;

        [ProtoMember(6)]
        public int exp = 0;

        [ProtoMember(7)]
        public int nExp = 0;

        [ProtoMember(8)]
        public int dedicate = 0;

        [ProtoMember(9)]
        public float ratio = 0;

        [ProtoMember(10)]
        public int player = 0;

        [ProtoMember(11)]
        public string msg = string.Empty;

        public UnityEngine.Texture GetIcon
        {
            get
            {
                return ResourcesManager.Instance.LoadGoodsIcon(icon);
            }
        }
    }
}
