/*
 * Protobuf record with id, name, isdefault, user, isUpByExp and a levelList of SuperviseLevelVO.
 * level starts at 1 and is local only. levelVO and nextLevelVO index levelList by a 1-based level,
 * and both return null while levelList is null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ProtoBuf;

namespace BralaVio.FightCorpse.VO.Sociaty
{
    [ProtoContract]
    public class SociatySuperviseVO
    {
        [ProtoMember(1)]
        public int id = 0;
        
        [ProtoMember(2)]
        public string name = string.Empty;
        
        [ProtoMember(3)]
        public int isdefault = 0;

        [ProtoMember(4)]
        public int user = 0;

        [ProtoMember(5)]
        public int isUpByExp;

        [ProtoMember(6)]
        public List<SuperviseLevelVO> levelList = null;

        public int level = 1;
        public SuperviseLevelVO nextLevelVO
        {
            get
            {
                if (levelList != null)
                {
                    int t_level = level + 1;
                    // Clamps past the end: with 5 entries and level 5, t_level 6 becomes 5, so the
                    // last entry is returned again. An empty list gives index -1, which throws.
                    if (t_level > levelList.Count)
                    {
                        t_level = levelList.Count;
                    }
                    return levelList[t_level - 1];
                }
                return null;
            }
        }

        public SuperviseLevelVO levelVO
        {
            get
            {
                // level 0 gives null and level 3 gives levelList[2]. A level above the count
                // throws from the list indexer.
                if (levelList != null && level != 0)
                {
                    return levelList[level - 1];
                }
                return null;
            }
        }


    }
}
