/*
 * Protobuf record for one map: resource, type, rewards, drop ids, star thresholds, energy costs,
 * text, a sound id and its areas. Runtime fields such as isPass, star_1 to star_3, isOpened and
 * status_1 to status_3 hold progress and are not serialized. GetAreaVO and GetMonsterNum walk the
 * areas list, which is null until data is loaded.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BrateLix.Scene.VO.map
{
    [ProtoContract]
    public class MapVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string name = string.Empty;
        [ProtoMember(3)]
        public int resid;
        // 副本类别		
        [ProtoMember(4)]
        public int type;
        [ProtoMember(5)]
        public int areatype;
        [ProtoMember(6)]
        public int bastLevel;
        [ProtoMember(7)]
        public string exp = string.Empty;
        [ProtoMember(8)]
        //副本掉落
        public int dropid;
        [ProtoMember(9)]
        public int gold;
        [ProtoMember(10)]
        public int star2;
        [ProtoMember(11)]
        public int star3;
        [ProtoMember(12)]
        public int energy1;
        [ProtoMember(13)]
        public int energy2;
        [ProtoMember(14)]
        public int energy3;
        [ProtoMember(15)]
        public string msg = string.Empty;
        [ProtoMember(16)]
        public string showMonster = string.Empty;
        [ProtoMember(17)]
        public int bgSound;
        [ProtoMember(18)]
        public int bossAppear;
        [ProtoMember(19)]
        public List<AreaVO> areas;
        [ProtoMember(20)]
        public int dropid1;
        [ProtoMember(21)]
        public int dropid2;
        [ProtoMember(22)]
        public string thumbnail = string.Empty;
        //是否通过此地图
        public bool isPass = false;
        public int star_1;
        public int star_2;
        public int star_3;
        public bool isShow = true;
        public bool isOpened = false;
        public int passLevel = 0;
        [ProtoMember(23)]
        public int middle;
        [ProtoMember(24)]
        public int difficult;
        [ProtoMember(25)]
        public int openday;
        public int status_1 = 0;
        public int status_2 = 0;
        public int status_3 = 0;

        /// <summary>
        /// Linear search that returns the first area with the id, or null. It throws if areas is
        /// null.
        /// </summary>
        public AreaVO GetAreaVO(int id)
        {
            foreach (AreaVO vo in areas)
            {
                if (vo.id == id)
                {
                    return vo;
                }
            }
            return null;
        }

        public int GetMonsterNum()
        {
            int monsterNum = 0;
            // Counts every group in every area regardless of wave. Two areas, one with groups of 3
            // and 5 and one with a group of 4, give 12. Unlike AreaVO.GetAreaMonsterByTime, this
            // does not check monsters for null, so an area with a null list throws.
            foreach (AreaVO vo in areas)
            {
                foreach(AreaMonsterVO monster in vo.monsters)
                {
                    monsterNum += monster.num;
                }
            }

            return monsterNum;
        }
    }
}
