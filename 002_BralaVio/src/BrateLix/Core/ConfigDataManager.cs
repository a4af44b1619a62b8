/*
 * Parses JSON into LitJson JsonData, either from a file whose text ConfigLoadManager supplies or
 * from a string already in memory.
 */
using LitJson;
using Welrinex.GameBase.SDK;

namespace BrateLix.Core
{
    public class ConfigDataManager
    {
        public  static  ConfigDataManager Instance
        {
            get
            {
                return _instance;
            }
        }
        private static readonly ConfigDataManager _instance = new ConfigDataManager();
        public ConfigDataManager()
        {
        }

        public JsonData LoadFileToJson(string filename)
        {
            string str = ConfigLoadManager.Instance.LoadFileToString(filename);
            // JsonMapper.ToObject throws on malformed text, and nothing here catches it, so the
            // exception reaches the caller.
            return JsonMapper.ToObject(str);
        }

        public JsonData LoadStringToJson(string content)
        {
            return JsonMapper.ToObject(content);
        }
    }
}
