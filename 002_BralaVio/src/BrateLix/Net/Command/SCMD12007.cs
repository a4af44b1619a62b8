// A monster to add to the scene: type, tile position, level, hp/mp.
namespace BrateLix.Net.Command
{
    public class SCMD12007 : BaseCommand
    {
        public ushort a_x;
        public ushort b_y;
        public int c_typeId;
        public int d_hp;
        public int e_mp;
        public int f_hp_lim;
        public int g_mp_lim;
        public ushort h_lev;
    }
}
