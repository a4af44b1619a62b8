/*
 * Protobuf record for one city: id, name, opening level and its maps, plus runtime star counts and
 * progress flags that are not serialized.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BrateLix.Scene.VO.map
{
    [ProtoContract]
    public class CityVO
    {
        [ProtoMember(1)]
        public int id;
        /// <summary>
        /// The order in the source does not matter; members are matched by their tag numbers.
        /// </summary>
        [ProtoMember(4)]
        public string name = string.Empty;
        [ProtoMember(2)]
        public int openLevel;
        [ProtoMember(3)]
        public List<MapVO> maps;
        //未来可能会删掉的字段 暂时赋值为不开启
        public bool isOpened = false;
        public bool IsSpecCity = false;
        public int passStar;
        public int totalStar;
        public int curStar;
        public int passLevel = 1;

        /// <summary>
        /// Linear search that returns the first map with the id, or null. It throws if maps is
        /// still null.
        /// </summary>
        public MapVO GetMapVo(int id)
        {
            foreach (MapVO vo in maps)
            {
                if (vo.id == id)
                {
                    return vo;
                }
            }
            return null;
        }
    }
}
