// Shop reply: shop and cashshop lists are read by BaseCommand.CommonInfo.
namespace BrateLix.Net.Command
{
    public class SCMD15018 : BaseCommand
    {
    }
}
