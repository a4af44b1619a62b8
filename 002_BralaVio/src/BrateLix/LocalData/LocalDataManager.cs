/*
 * Wraps loading of bundled config files and small persisted settings. File loads are forwarded to
 * ConfigLoadManager (streams and strings) or ConfigDataManager (JSON). The account key, server
 * number, per-city fuben model and home address are stored through Unity PlayerPrefs under fixed
 * keys. Missing keys read back as an empty string or 0, so callers cannot tell an unset value from
 * a stored empty or zero one.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Welrinex.GameBase.SDK;
using LitJson;
using BrateLix.Core;
namespace BrateLix.LocalData
{
    public class LocalDataManager
    {
        /// <summary>
        /// A single instance, created by the static field initializer.
        /// </summary>
        private static readonly LocalDataManager instance = new LocalDataManager();

        public static LocalDataManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// These strings are the PlayerPrefs key names. Changing one makes previously stored values
        /// unreachable.
        /// </summary>
        static readonly string ACCOUNT_KEY = "account_key";
        static readonly string SERVER_KEY = "server_sn";
        static readonly string FUBEN_MODEL = "fuben_model";
        static readonly string HOME_URL = "home_url";

        /// <summary>
        /// 加载ProtoBuf格式文件
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public System.IO.Stream LoadProtoBufFile(string filename)
        {
            // Same result as LoadFileToStream; there is no ProtoBuf-specific handling here.
            return this.LoadFileToStream(filename);
        }

        /// <summary>
        /// 加载文件流
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public System.IO.Stream LoadFileToStream(string filename)
        {
            return ConfigLoadManager.Instance.LoadFileToStream(filename);
        }

        /// <summary>
        /// 加载字符串
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string LoadFileToString(string filename)
        {
            return ConfigLoadManager.Instance.LoadFileToString(filename);
        }

        /// <summary>
        /// 加载JSON格式文件
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public JsonData LoadFileToJson(string filename)
        {
            // JSON loads go through ConfigDataManager, while the stream and string loads above use
            // ConfigLoadManager.
            return ConfigDataManager.Instance.LoadFileToJson(filename);
        }

        /// <summary>
        /// 加载字符串为Json格式的数据结构
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public JsonData LoadStringToJson(string content)
        {
            return ConfigDataManager.Instance.LoadStringToJson(content);
        }


        public JsonData LoadScenesConfig()
        {
            return LoadFileToJson("Sences.txt");
        }


        public void SaveAccountKey(string value)
        {
            SaveValue(ACCOUNT_KEY, value);
        }

        public string GetAccountKey()
        {
            return GetStringValue(ACCOUNT_KEY);
        }

        public void SaveServerSN(int sn)
        {
            // Stored with SetInt, so it must be read back through GetIntValue, as GetServerSN
            // does.
            SaveValue(SERVER_KEY, sn);
        }

        public int GetServerSN()
        {
            return GetIntValue(SERVER_KEY);
        }



        /// <summary>
        /// 保存副本的打开进入的类型
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="model"></param>
        public void SaveFuBenModel(int cityId, int model)
        {
            // Uses one key per city by appending cityId to the prefix; for example, city 12 is
            // stored under "fuben_model12". An unset city reads back 0, which matches none of the
            // FubenType constants.
            SaveValue(FUBEN_MODEL + cityId, model);
        }

        /// <summary>
        /// 获取副本打开的类型
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public int GetFuBenModel(int cityId)
        {
            return GetIntValue(FUBEN_MODEL + cityId);
        }


        /// <summary>
        /// 保存返回主页面的地址
        /// </summary>
        /// <param name="key"></param>
        public void SaveHomeURL(string key)
        {
            SaveValue(HOME_URL, key);
        }

        /// <summary>
        /// 获取返回主页面的地址
        /// </summary>
        /// <returns></returns>
        public string GetHomeURL()
        {
            return GetStringValue(HOME_URL);
        }

        /// <summary>
        /// Each overload stores with the matching PlayerPrefs type, and a value must be read back
        /// with the getter of the same type.
        /// </summary>
        public void SaveValue(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public void SaveValue(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public void SaveValue(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public string GetStringValue(string key)
        {
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetString(key);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns 0 when the key is absent, so a stored 0 and a missing key look the same.
        /// </summary>
        public int GetIntValue(string key)
        {
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetInt(key);
            }
            else
            {
                return 0;
            }
        }

        public float GetFloatValue(string key)
        {
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetFloat(key);
            }
            else
            {
                return 0f;
            }
        }

        //获取游戏包的StreamingAssets路径
        public string GetAppDataPath()
        {
            // Unity resolves this path at run time, and it differs by platform.
            return Application.streamingAssetsPath;
        }
    }
}
