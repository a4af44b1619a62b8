/*
 * Public static integer codes for item locations, plus a backpack deletion marker.
 */
namespace BrateLix.Local
{
    public class CONFIG
    {
        public CONFIG()
        {
        }

        public static int IN_BACKPACK = 4;
        public static int ON_EQUIP = 4;
        public static int PART_ON_EQUIP = 4;

        public static int BACKPACK_DELETE = -1;
    }
}
