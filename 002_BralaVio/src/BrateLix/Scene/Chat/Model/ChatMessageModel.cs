/*
 * Holds chat data behind a lazily created singleton: a list of plain message strings and a cache
 * of ChatString records, both created empty in the constructor. The Instance getter builds the
 * model on first use, so every caller shares the same two lists.
 */
using System.Collections.Generic;
using BrateLix.Scene.Chat.Model.Vo;

namespace BrateLix.Scene.Chat.Model
{
	public class ChatMessageModel
	{
		private static ChatMessageModel _instance;

		private List<string> _message = new List<string>();

		public List<ChatString> messageCache;

		public static ChatMessageModel Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ChatMessageModel();
				}
				return _instance;
			}
		}

		public ChatMessageModel()
		{
			this._message = new List<string>();
			this.messageCache = new List<ChatString>();
		}

		private void initFilterDataReg()
		{
			List<string> list = new List<string>();
			list.Add("=");
			list.Add("等于");
			list.Add("等");
			list.Add("换");
			list.Add("售");
			list.Add("买");
			list.Add("萬");
			list.Add("货后付钱");
			list.Add("元");
			list.Add("沅");
			list.Add("邧");
			list.Add("百");
			list.Add("千");
			list.Add("万");
			list.Add("YB");
			list.Add("ＹＢ");
			list.Add("ＹB");
			list.Add("YＢ");
			list.Add("￥");
			list.Add("ぇ");
			list.Add("寶");
			list.Add("圓");
			list.Add("圆");
			list.Add("员");
			list.Add("ｑ");
			list.Add("q");
			list.Add("Q");
			list.Add("Ｑ");
			list.Add("扣");
			list.Add("騰");
			list.Add("腾");
			list.Add("讯");
			list.Add("訊");
			list.Add("tx");
			list.Add("秋");
			list.Add("ＲＭＢ");
			list.Add("RMB");
			list.Add("RＭＢ");
			list.Add("RＭB");
			list.Add("RMＢ");
			list.Add("ＲMＢ");
			list.Add("ＲMB");
			list.Add("〇");
			list.Add("＝");
			list.Add("o");
			list.Add("ｏ");
		}

		/// <summary>
		/// Hands out the live list rather than a copy, so callers that add or clear entries change
		/// what every other reader of Instance sees.
		/// </summary>
		public List<string> message
		{
			get
			{
				return this._message;
			}
		}

		public void parse()
		{
		}
	}
}
