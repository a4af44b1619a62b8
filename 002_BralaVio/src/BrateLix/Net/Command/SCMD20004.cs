// Revive reply: revivecost, the cash cost of the next revive.
using LitJson;

namespace BrateLix.Net.Command
{
    public class SCMD20004 : BaseCommand
    {
        public int reviveCost;

        public override void PaseData(JsonData data)
        {
            if (data.Keys.Contains("revivecost"))
            {
                reviveCost = ReadInt(data["revivecost"]);
            }
        }
    }
}
