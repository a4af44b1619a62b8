/*
 * Exposes one eagerly created instance through Instance. Its public fields, from roleId to d_pass,
 * are plain mutable state that any code can read or overwrite.
 */
namespace BrateLix.Config
{
    public class ConfigManager
    {
        private static readonly ConfigManager instance = new ConfigManager();
        public static  ConfigManager Instance
        {
            get
            {
                return instance;
            }
        }
        public int roleId;
        public ushort a0_serverID;
        public int a1_id;
        public int b_num;
        public string c_name;
        public string d_pass;
       
    }
}
