/*
 * Plain record with no protobuf attributes. count starts at 1000 and time starts at 0 until they
 * are assigned.
 */
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using UnityEngine;

namespace BralaVio.FightCorpse.VO.Sociaty
{
    public class DedicateVO
    {
        // 公会贡献
        public int time = 0;
        // 角色名称
        public string name = string.Empty;
        // 公会贡献数量
        public int count = 1000;
    }
}
