// A monster summoned by a player skill: monster id, tile position, level.
namespace BrateLix.Net.Command
{
    public class SCMD20022 : BaseCommand
    {
        public int a_id;
        public int a_x;
        public int a_y;
        public int level;
    }
}
