/*
 * Maps a weapon type to its WeaponTypeVO and skill id, read once by InitData from a protobuf
 * dictionary; both lookups need InitData to have run first.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.Fight;
using BrateLix.LocalData;
using System.IO;
using ProtoBuf;

namespace BralaVio.FightCorpse.Common
{
    public class Type2SkillIdManager
    {

        private Dictionary<int, WeaponTypeVO> _typeDic;
        /// <summary>
        /// 表初始化
        /// </summary>
        public void InitData()
        {
            using (Stream fileBytes = LocalDataManager.Instance.LoadProtoBufFile("weapon2skill.txt"))
            {
                _typeDic = Serializer.Deserialize<Dictionary<int, WeaponTypeVO>>(fileBytes);
                fileBytes.Close(); fileBytes.Dispose();
            }
        }

        private static Type2SkillIdManager _instance;
        public static Type2SkillIdManager Instance
        {
            get
            {
                // Created lazily on first access instead of when the class loads.
                if (_instance == null)
                    _instance = new Type2SkillIdManager();
                return _instance;
            }
        }
        /// <summary>
        /// 获取对于武器vo
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public WeaponTypeVO GetVOByType(int type)
        {
            // Returns null for an unknown type, while GetSkillIdByType returns 0 in the same case.
            if (_typeDic.ContainsKey(type))
            {
                return _typeDic[type];
            }
            return null;
        }
        /// <summary>
        /// 获取对于武器的技能id
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetSkillIdByType(int type)
        {
            if (_typeDic.ContainsKey(type))
            {
                return _typeDic[type].skillid;
            }
            return 0;
        }
    }
}
