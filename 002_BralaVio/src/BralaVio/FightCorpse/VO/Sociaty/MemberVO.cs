/*
 * Plain record of eight fields with no protobuf attributes. Every int starts at 0 and name starts
 * as an empty string.
 */
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using UnityEngine;

namespace BralaVio.FightCorpse.VO.Sociaty
{
    public class MemberVO
    {
        // 角色ID
        public int id = 0;
        // 角色名称
        public string name = string.Empty;
        // 角色等级
        public int level = 0;
        // 角色职业
        public int job = 0;
        // 角色职位
        public int sit = 0;
        // 角色贡献度
        public int dedicate = 0;
        // 日贡献时间
        public int time = 0;
        // 状态在线离线
        public int state = 0;
    }
}
