/*
 * Protobuf record for one area of a map: bounds as text, experience, wave count, monster groups,
 * player position, and names for the door, lock and camera offset. GetAreaMonsterByTime picks the
 * groups that belong to one wave.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace BrateLix.Scene.VO.map
{
    [ProtoContract]
    public class AreaVO
    {

        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string minVet = string.Empty;
        [ProtoMember(3)]
        public string maxVet = string.Empty;
        [ProtoMember(5)]
        public int exp;
        [ProtoMember(6)]
        public int totalTimes;
        [ProtoMember(7)]
        public List<AreaMonsterVO> monsters;
        [ProtoMember(8)]
        public string playerPos;
        [ProtoMember(9)]
        public string doorname;
        [ProtoMember(10)]
        public string lockname;
        [ProtoMember(11)]
        public string cameraoffset;
        /// <summary>
        /// One list per area, reused by every GetAreaMonsterByTime call.
        /// </summary>
        private List<AreaMonsterVO> returnMonster = new List<AreaMonsterVO>();

        public List<AreaMonsterVO> GetAreaMonsterByTime(int times)
        {
            // The same list object is returned every time, so a second call replaces the result of
            // the first; callers that keep a result must copy it. Example: groups with times 1, 2,
            // 1 and times = 1 give the first and third groups. A null monsters list gives an empty
            // list.
            returnMonster.Clear();
            if(monsters != null)
            {
                foreach(AreaMonsterVO vo in monsters)
                {
                    if(vo.times == times)
                    {
                        returnMonster.Add(vo);
                    }
                }
            }
            return returnMonster;
        }

    }
}
