using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    /// ecp 需要升级达到级别.
    /// </summary>
    [ProtoContract]
    public class EquipLevelVO
    {
        // id
        [ProtoMember(1)]
        public int id;
        // 升级需要的经验值
        [ProtoMember(2)]
        public int exp;
    }
}
