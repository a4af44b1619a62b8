/*
 * Protobuf contract bundling a role list with three equipment lists named hairs, faces and colors;
 * none has an initializer, so each starts null.
 */
using System.Collections.Generic;
using ProtoBuf;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.VO.Role;

namespace BralaVio.FightCorpse.VO.BasicRole
{
    [ProtoContract]
    public class BasicRoleConveretVO
    {
		[ProtoMember(1)]
        public List<RoleVO> roles;
		
        [ProtoMember(2)]
        public List<EquipVO> hairs;

        [ProtoMember(3)]
        public List<EquipVO> faces;

        [ProtoMember(4)]
        public List<EquipVO> colors;
    }
}
