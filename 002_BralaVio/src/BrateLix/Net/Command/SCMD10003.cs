// Create-role reply: the new role (id, status, realm, career, sex, level, nickname); on failure only "info".
using LitJson;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// Create-role reply; every field keeps its default (0, or an empty f_name) until a reply
    /// carrying "id" is parsed.
    /// </summary>
    public class SCMD10003 : BaseCommand
    {
        public int a_roleId;
        public int b_status;
        public int c0_realm;
        public int c1_Career;
        public int d_sex;
        public int e_level;
        public string f_name = string.Empty;

        public override void PaseData(JsonData data)
        {
            // "id" gates the whole parse. Without it nothing is read and the fields stay at their
            // defaults. With it, all six other keys are read without checks, so each of them must
            // be present.
            if (!data.Keys.Contains("id"))
            {
                return;
            }
            a_roleId = ReadInt(data["id"]);
            b_status = ReadInt(data["status"]);
            c0_realm = ReadInt(data["realm"]);
            c1_Career = ReadInt(data["career"]);
            d_sex = ReadInt(data["sex"]);
            e_level = ReadInt(data["level"]);
            f_name = ReadString(data["nickname"]);
        }
    }
}
