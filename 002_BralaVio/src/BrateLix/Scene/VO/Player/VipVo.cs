/*
 * Maps a membership tier number to a display name and a color. Assigning vipLevel sets both in one
 * step, so the name and color always follow the last level that was handled.
 */
namespace BrateLix.Scene.VO.Player
{
    public class VipVo
    {
        private int _vipLevel;
        public uint vipColor;
        public string vipName;
        public int vipRemainTime;
        public int vipLevel
        {
            get { return _vipLevel; }
            set {
                _vipLevel = value;
                // Only levels 0 to 3 are handled. Any other value is stored but leaves vipName and
                // vipColor as they were.
                switch(_vipLevel)
                {
                    case 0:
                        vipName = "无";
                        vipColor = 0xffffff;
                        break;
                    case 1:
                        vipName = "VIP月卡";
                        vipColor = 0x0000ff;
                        break;
                    case 2:
                        vipName = "VIP季卡";
                        vipColor = 0xFFFF00;
                        break;
                    case 3:
                        vipName = "VIP半年卡";
                        vipColor = 0xC71585;
                        break;
                }
            }
        }
    }
}
