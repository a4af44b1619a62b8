// Command numbers of the task and gift-pack commands.
namespace BrateLix.Net.Command
{
    public class CMDConst
    {
        public const int CCMD15607 = 15607;
        public const int CCMD15608 = 15608;
        public const int CCMD15609 = 15609;
        public const int CMD30007 = 30007;
    }
}
