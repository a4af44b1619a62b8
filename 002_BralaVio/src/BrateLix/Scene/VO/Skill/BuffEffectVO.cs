/*
 * Protobuf record for a buff effect whose position arrives as comma-separated text and is parsed
 * into a Vector3 on first read.
 */
using UnityEngine;
using ProtoBuf;

namespace BrateLix.Scene.VO.Skill
{
    [ProtoContract]
    public class BuffEffectVO
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string name = string.Empty;
        [ProtoMember(3)]
        public string pos = string.Empty;

        public Vector3 buffPos
        {
            get
            {
                // Parses only once: posArr stays set after the first read, so later reads return
                // the cached vector. Text like "1,2.5,0" gives (1, 2.5, 0). Text without exactly
                // three parts leaves the vector at zero, and a non-numeric part makes float.Parse
                // throw.
                if (posArr == null)
                {
                    posArr = pos.Split(',');
                    if (posArr.Length == 3)
                    {
                         _pos.x = float.Parse(posArr[0], System.Globalization.CultureInfo.InvariantCulture);
                        _pos.y = float.Parse(posArr[1], System.Globalization.CultureInfo.InvariantCulture);
                        _pos.z = float.Parse(posArr[2], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                return _pos; 
            }
        }
        private string[] posArr;
        private Vector3 _pos = Vector3.zero;
    }
}
