// Account reply without own fields; the common keys are read by BaseCommand.CommonInfo.
namespace BrateLix.Net.Command
{
    public class SCMD60002 : BaseCommand
    {
    }
}
