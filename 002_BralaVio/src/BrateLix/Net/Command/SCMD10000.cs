// Login reply: the player row (playerinfo) and everything else is read by BaseCommand.CommonInfo.
namespace BrateLix.Net.Command
{
    public class SCMD10000 : BaseCommand
    {
    }
}
