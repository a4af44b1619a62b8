// Goods reply without own fields; the common keys are read by BaseCommand.CommonInfo.
namespace BrateLix.Net.Command
{
    public class SCMD15069 : BaseCommand
    {
    }
}
