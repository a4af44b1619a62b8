// Strengthen reply: result (1 success, 0 failure).
using LitJson;

namespace BrateLix.Net.Command
{
    public class SCMD15062 : BaseCommand
    {
        public int result;

        public override void PaseData(JsonData data)
        {
            // Without "result" the field stays 0, the same value a failed strengthen carries, so
            // the two cases cannot be told apart.
            if (data.Keys.Contains("result"))
            {
                result = ReadInt(data["result"]);
            }
        }
    }
}
