// Command numbers of the bag and arena requests (CCMD) and of their replies (SSCMD).
namespace BrateLix.Net.Command
{
    public class CommandID
    {
        public const int CCMD15010 = 15010;
        public const int SSCMD15010 = 15010;
        public const int CCMD15030 = 15030;
        public const int SSCMD15030 = 15030;
        public const int CCMD49003 = 49003;
        public const int SSCMD49003 = 49003;
        public const int CCMD49006 = 49006;
    }
}
