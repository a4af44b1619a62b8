/*
 * Protobuf contract storing year, month and day as separate integers, plus a goods string that
 * starts empty rather than null.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.DialyCheck
{
    [ProtoContract]
    public class BasicDialyCheckVO
    {
        [ProtoMember(1)]
        public int year;

        [ProtoMember(2)]
        public int month;

        [ProtoMember(3)]
        public int day;

        [ProtoMember(4)]
        public string goods=string.Empty;
    }
}
