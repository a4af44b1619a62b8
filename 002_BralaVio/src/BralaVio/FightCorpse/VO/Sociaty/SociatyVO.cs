/*
 * Plain record with no protobuf attributes. playerLevel starts at 10, money is a string, and every
 * other field starts at 0 or empty.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace BralaVio.FightCorpse.VO.Sociaty
{
    public class SociatyVO
    {
        public int id = 0;
        public string name = string.Empty;
        public string playerName = string.Empty;
        public int playerLevel = 10;
        public int level = 0;
        public int people = 0;
        public string summary = string.Empty;
        public string money = string.Empty;
    }
}
