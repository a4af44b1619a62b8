/*
 * Protobuf record for a part keyed by goods_id. Its bulletHole and fireHole strings each hold
 * comma-separated x,y,z numbers. holePos and firePos each parse their string into a Vector3 on the
 * first read and cache it, and the private split array marks that parsing has already run.
 */
using ProtoBuf;
using UnityEngine;

namespace BralaVio.FightCorpse.VO.Goods
{
    [ProtoContract]
    public class PartVO
    {
        [ProtoMember(1)]
        public int goods_id;
        [ProtoMember(2)]
        public string v = string.Empty;
        [ProtoMember(3)]
        public string r = string.Empty;
        [ProtoMember(4)]
        public string bulletHole = string.Empty;
        [ProtoMember(5)]
        public string fireHole = string.Empty;

        private string[] arr;
        private string[] fire;

        private Vector3 _holePos = Vector3.zero;
        private Vector3 _fireHole = Vector3.zero;
        public Vector3 holePos
        {
            get
            {
                if (arr == null)
                {
                    // arr is assigned before parsing, so the string is parsed at most once. Later
                    // edits to bulletHole are ignored, and if float.Parse throws, later reads
                    // return the vector as filled so far.
                    arr = bulletHole.Split(',');
                    // Only exactly three parts are used: "1.5,0,-2" gives (1.5, 0, -2), while an
                    // empty string splits into one part and leaves Vector3.zero.
                    if (arr.Length == 3)
                    {
                        // Invariant culture keeps '.' as the decimal mark whatever the device
                        // locale is.
                        _holePos.x = float.Parse(arr[0], System.Globalization.CultureInfo.InvariantCulture);
                        _holePos.y = float.Parse(arr[1], System.Globalization.CultureInfo.InvariantCulture);
                        _holePos.z = float.Parse(arr[2], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                return _holePos;
            }
        }

        public Vector3 firePos
        {
            get
            {
                if (fire == null)
                {
                    // Same parse-once-and-cache steps as holePos, applied to fireHole with its own
                    // array and vector.
                    fire = fireHole.Split(',');
                    if (fire.Length == 3)
                    {
                        _fireHole.x = float.Parse(fire[0], System.Globalization.CultureInfo.InvariantCulture);
                        _fireHole.y = float.Parse(fire[1], System.Globalization.CultureInfo.InvariantCulture);
                        _fireHole.z = float.Parse(fire[2], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                return _fireHole;
            }
        }
    }
}
