/*
 * Exposes one shared instance with a LitJson document field; the constructor calls PlaseXMl only
 * when that field is already set.
 */
using LitJson;

namespace BralaVio.FightCorpse.Configs
{
    public class ItemConfigManager
    {
        public ItemConfigManager()
        {
            if (json != null)
            {
                PlaseXMl();
            }
        }
        private static readonly ItemConfigManager _instance = new ItemConfigManager();

        public static ItemConfigManager instance
        {
            get { return _instance; }
        }

        JsonData json;
        private void PlaseXMl()
        {
        }
    }
}
