/*
 * Protobuf message pairing an id with a pay code, with wire tags 1 and 2.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.LiBao
{
    /// <summary>
    /// 移动MM支付对象
    /// </summary>
    [ProtoContract]
    public class MMPayVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string code;
    }
}
