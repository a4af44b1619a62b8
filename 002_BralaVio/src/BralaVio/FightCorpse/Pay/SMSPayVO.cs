/*
 * Protobuf message for an SMS billing point: an id, a name, a price, a code and a phone number,
 * with wire tags 1 to 5.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.Pay
{
    /// <summary>
    /// sms 支付价格 及 计费点
    /// </summary>
    [ProtoContract]
    public class SMSPayVO
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string name;

        /// <summary>
        /// The price is kept as text, not as a number.
        /// </summary>
        [ProtoMember(3)]
        public string price;

        [ProtoMember(4)]
        public string code;

        [ProtoMember(5)]
        public string telnum;
    }
}
