/*
 * Looks up named float coefficients from a string-to-float table loaded once from a protobuf file
 * by InitData.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
namespace BralaVio.FightCorpse.Global
{ 


    public class Coefficient
    {

        /// <summary>
        /// 单例
        /// </summary>
        /// <returns></returns>
        private static Coefficient _instance = new Coefficient();

        /// <summary>
        /// 单例
        /// </summary>
        /// <returns></returns>
        public static Coefficient Instance
        {
            get { return _instance; }
        }



        private Dictionary<string, float> _dict;
        /// <summary>
        /// 初始化
        /// </summary>
        public void InitData()
        {
            using (Stream fileTxt = LocalDataManager.Instance.LoadProtoBufFile("coefficient.txt"))
            {
                _dict = Serializer.Deserialize<Dictionary<string, float>>(fileTxt);
                fileTxt.Close();
                fileTxt.Dispose();
            }
        }

        /// <summary>
        /// 获取系数值
        /// </summary>
        /// <returns></returns>
        public float GetCfct(string key)
        {
            // A missing key gives 0, which cannot be told apart from a stored 0. InitData must run
            // first, because _dict is null until then.
            if (_dict.ContainsKey(key))
            {
                return _dict[key];
            }
            return 0;
        }
    }
}
