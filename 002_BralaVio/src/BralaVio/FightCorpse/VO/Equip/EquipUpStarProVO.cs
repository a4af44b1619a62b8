/*
 * Protobuf star, property string and float value; property uses tag 3 though it is declared before
 * provalue's tag 2.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Equip
{
    /// <summary>
    ///     升星属性
    /// </summary>
    [ProtoContract]
    public class EquipUpStarProVO
    {
        [ProtoMember(1)]
        public int star;

        [ProtoMember(3)]
        public string property=string.Empty;
		
        [ProtoMember(2)]
        public float  provalue;
    }
}
