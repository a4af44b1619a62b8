using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// ecp 升级的数据.
    /// </summary>
    [ProtoContract]
    public class EquipTrainVO
    {
        // id
        [ProtoMember(1)]
        public int id;
        // 被吞噬的经验
        [ProtoMember(2)]
        public int exp;
        // 单个需要的金币
        [ProtoMember(3)]
        public int gold;
        // 单个需要的钻石
        [ProtoMember(4)]
        public int cash;
    }
}
