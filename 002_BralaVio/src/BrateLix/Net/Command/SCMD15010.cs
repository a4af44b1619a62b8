// Reply of the goods commands (bag, up-star, polish, bet, weapon parts, skill, compose): goods and skills are read by BaseCommand.CommonInfo.
namespace BrateLix.Net.Command
{
    public class SCMD15010 : BaseCommand
    {
    }
}
