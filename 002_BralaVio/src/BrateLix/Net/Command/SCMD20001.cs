// Version reply (game server): "version" {id, isappstore, updateURL, fileList: [{id, type, name, path}]}, the files to update.
using BralaVio.FightCorpse.VO.Version;
using LitJson;

namespace BrateLix.Net.Command
{
    public class SCMD20001 : BaseCommand
    {
        public VersionVO version;

        public override void PaseData(JsonData data)
        {
            if (!data.Keys.Contains("version"))
            {
                return;
            }
            version = JsonMapper.ToObject<VersionVO>(data["version"].ToJson());
        }
    }
}
