using System.Collections.Generic;
using LitJson;
using BrateLix.LocalData;

namespace BralaVio.FightCorpse.Common
{
	// UI strings from language.txt, a JSON object {key: text}, read on first use
	public class LanguageManager
	{
		public static readonly LanguageManager Instance = new LanguageManager();

		private Dictionary<string, string> _dic;

		// the key itself when it is not in the file
		public string GetValueByKey(string key)
		{
			if (_dic == null)
			{
				_dic = new Dictionary<string, string>();
				JsonData data = LocalDataManager.Instance.LoadFileToJson("language.txt");
				foreach (string k in data.Keys)
				{
					_dic[k] = data[k].ToString();
				}
			}
			string value;
			return _dic.TryGetValue(key, out value) ? value : key;
		}
	}
}
