// Task list reply: the task list is read by BaseCommand.CommonInfo.
namespace BrateLix.Net.Command
{
    public class SCMD15607 : BaseCommand
    {
    }
}
