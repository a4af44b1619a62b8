// Challenge-drop submit reply: gold got.
using LitJson;

namespace BrateLix.Net.Command
{
    public class SCMD30010 : BaseCommand
    {
        public int gold;

        public override void PaseData(JsonData data)
        {
            // Without "gold" the field stays 0, so a missing key and a zero-gold submit look the
            // same.
            if (data.Keys.Contains("gold"))
            {
                gold = ReadInt(data["gold"]);
            }
        }
    }
}
