// Equip reply: type (1 equipped, 2 unequipped), id of the goods, oldId of the goods it replaced.
using LitJson;

namespace BrateLix.Net.Command
{
    public class SCMD15030 : BaseCommand
    {
        public int a_type;
        public int b_id;
        public int c_oldId;

        public override void PaseData(JsonData data)
        {
            if (data.Keys.Contains("type"))
            {
                a_type = ReadInt(data["type"]);
                b_id = ReadInt(data["id"]);
                c_oldId = ReadInt(data["oldId"]);
            }
        }
    }
}
