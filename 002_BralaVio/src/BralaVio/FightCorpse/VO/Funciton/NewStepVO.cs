/*
 * Holds one guide step as protobuf-net reads it from newstep.txt. The ProtoMember numbers, not the
 * order of the fields, decide which stored value lands in which field, so they must stay as they
 * are for existing data to load.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Funciton
{
    [ProtoContract]
	public class NewStepVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string message = string.Empty;
        [ProtoMember(3)]
        public int handside;
        [ProtoMember(4)]
        public string keyObject = string.Empty;
        [ProtoMember(5)]
        public string goPosition; //trasform位置
        [ProtoMember(6)]
        public int arrowRotation; //指引方向
        [ProtoMember(7)]
        public string arrowPosition; //指引位置
        [ProtoMember(8)]
        public string clickszie; //点击范围
        [ProtoMember(9)]
        public int avatarpos; //头像位置
        [ProtoMember(10)]
        public string messagepos; //提示位置
        [ProtoMember(11)]
        public int clickfunction; //点击功能跳转
        [ProtoMember(12)]
        public int updatestep; //点击后断开
    }
}
