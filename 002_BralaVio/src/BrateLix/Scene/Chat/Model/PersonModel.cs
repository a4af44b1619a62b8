/*
 * Keeps a registry of chat users by id and the fixed texts for emote actions and quick replies.
 * Emotes are split across four dictionaries keyed "a200" to "a215". The first two wrap the
 * target's name for the sender's own view, and the last two wrap the local role's name for the
 * receiver's view. Quick replies sit in one dictionary keyed 0 to 8 and 50 to 59. All tables are
 * filled once in the constructor and not changed afterwards.
 */
using System.Collections.Generic;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Scene.Characters;

namespace BrateLix.Scene.Chat.Model
{
	public class PersonModel
	{
		private static PersonModel _instance;

		/// <summary>
		/// Users keyed by UserChatInfo.id; only addUser writes to it, and it keeps the first entry
		/// seen for each id.
		/// </summary>
		private Dictionary<int, UserChatInfo> data;

		private Dictionary<string, string> moveDic1;

		private Dictionary<string, string> moveDic2;

		private Dictionary<string, string> moveDic3;

		private Dictionary<string, string> moveDic4;

		private Dictionary<int, string> replyDic;

		public static PersonModel Instance
		{
			get
			{
				if (PersonModel._instance == null)
				{
					PersonModel._instance = new PersonModel();
				}
				return PersonModel._instance;
			}
		}

		public PersonModel()
		{
			this.data = new Dictionary<int, UserChatInfo>();
			this.moveDic1 = new Dictionary<string, string>();
			this.moveDic2 = new Dictionary<string, string>();
			this.moveDic3 = new Dictionary<string, string>();
			this.moveDic4 = new Dictionary<string, string>();
			// initMove must run after the four dictionaries exist, and initReply after replyDic,
			// since both add straight into them.
			this.initMove();
			this.replyDic = new Dictionary<int, string>();
			this.initReply();
		}

		public UserChatInfo getUserById(int id)
		{
			if (this.data.ContainsKey(id))
			{
				return this.data[id];
			}
			return null;
		}

		/// <summary>
		/// Returns false and leaves the stored user unchanged when the id is already present, so a
		/// later record for the same id is dropped.
		/// </summary>
		public bool addUser(UserChatInfo user)
		{
			if (!this.data.ContainsKey(user.id))
			{
				this.data.Add(user.id, user);
				return true;
			}
			return false;
		}

		private void initMove()
		{
			// Adds all sixteen keys a200 to a215 with empty text first, so each of the four tables
			// has the same key set before the texts are assigned.
			for (int i = 200; i < 216; i++)
			{
				this.moveDic1.Add("a" + i, string.Empty);
				this.moveDic2.Add("a" + i, string.Empty);
				this.moveDic3.Add("a" + i, string.Empty);
				this.moveDic4.Add("a" + i, string.Empty);
			}
			this.moveDic1["a200"] = "a200 你轻佻地勾起";
			this.moveDic2["a200"] = "的下巴：妞儿，给爷笑一个。";
			this.moveDic3["a200"] = "a200 ";
			this.moveDic4["a200"] = "轻佻地勾起你的下巴：妞儿，给爷笑一个。";
			this.moveDic1["a201"] = "a201 你冲";
			this.moveDic2["a201"] = "say hello：好久不见，腰粗了啊。";
			this.moveDic3["a201"] = "a201 ";
			this.moveDic4["a201"] = "冲你say hello：好久不见，腰粗了啊。";
			this.moveDic1["a202"] = "a202 你殷勤地给";
			this.moveDic2["a202"] = "揉揉肩捶捶腿。";
			this.moveDic3["a202"] = "a202 ";
			this.moveDic4["a202"] = "殷勤地给你揉揉肩捶捶腿。";
			this.moveDic1["a203"] = "a203 你深情地抱着";
			this.moveDic2["a203"] = "的小蛮腰，说：You Jump, I jump!";
			this.moveDic3["a203"] = "a203 ";
			this.moveDic4["a203"] = "深情地抱着你的小蛮腰，说：You Jump, I jump!";
			this.moveDic1["a204"] = "a204 你颁发给";
			this.moveDic2["a204"] = "最佳人品奖。";
			this.moveDic3["a204"] = "a204 ";
			this.moveDic4["a204"] = "颁发给你最佳人品奖。";
			this.moveDic1["a205"] = "a205 你回眸一笑，含情脉脉地向";
			this.moveDic2["a205"] = "暗送秋天的菠菜。";
			this.moveDic3["a205"] = "a205 ";
			this.moveDic4["a205"] = "回眸一笑，含情脉脉地向你暗送秋天的菠菜。";
			this.moveDic1["a206"] = "a206 你给";
			this.moveDic2["a206"] = "一张去火星的单程票说：看来地球不适合你...";
			this.moveDic3["a206"] = "a206 ";
			this.moveDic4["a206"] = "给你一张去火星的单程票说：看来地球不适合你...";
			this.moveDic1["a207"] = "a207 你一把搂住";
			this.moveDic2["a207"] = "狠狠地亲了一口。";
			this.moveDic3["a207"] = "a207 ";
			this.moveDic4["a207"] = "一把搂住你狠狠地亲了一口。";
			this.moveDic1["a208"] = "a208 你捏着";
			this.moveDic2["a208"] = "的衣角，可怜巴巴地说：好饿，给点吃的吧...";
			this.moveDic3["a208"] = "a208 ";
			this.moveDic4["a208"] = "捏着你的衣角，可怜巴巴地说：好饿，给点吃的吧...";
			this.moveDic1["a209"] = "a209 你扔给";
			this.moveDic2["a209"] = "一张信用卡，并说：随便刷！";
			this.moveDic3["a209"] = "a209 ";
			this.moveDic4["a209"] = "扔给你一张信用卡，并说：随便刷！";
			this.moveDic1["a210"] = "a210 你从身后拿出一大束玫瑰花，深情地对";
			this.moveDic2["a210"] = "说：生日快乐！";
			this.moveDic3["a210"] = "a210 ";
			this.moveDic4["a210"] = "从身后拿出一大束玫瑰花，深情地对你说：生日快乐！";
			this.moveDic1["a211"] = "a211 你抚摸着";
			this.moveDic2["a211"] = "的脸蛋，心疼道：你看你，都快瘦得和梅超风一样了。喝碗鸡汤吧。";
			this.moveDic3["a211"] = "a211 ";
			this.moveDic4["a211"] = "抚摸着你的脸蛋，心疼道：你看你，都快瘦得和梅超风一样了。喝碗鸡汤吧。";
			this.moveDic1["a212"] = "a212 你驾着私人飞机请";
			this.moveDic2["a212"] = "去迪拜共进烛光晚餐。";
			this.moveDic3["a212"] = "a212 ";
			this.moveDic4["a212"] = "驾着私人飞机请你去迪拜共进烛光晚餐。";
			this.moveDic1["a213"] = "a213 你怒火中烧，拿起十根面条对";
			this.moveDic2["a213"] = "一顿狂抽。";
			this.moveDic3["a213"] = "a213 ";
			this.moveDic4["a213"] = "怒火中烧，拿起十根面条对你一顿狂抽。";
			this.moveDic1["a214"] = "a214 你对";
			this.moveDic2["a214"] = "翻了个白眼，说：咱能别丢人吗？";
			this.moveDic3["a214"] = "a214 ";
			this.moveDic4["a214"] = "对你翻了个白眼，说：咱能别丢人吗？";
			this.moveDic1["a215"] = "a215 你对即将远行的";
			this.moveDic2["a215"] = "挥了挥手中的小手绢：撒哟那拉，记得想我哦！";
			this.moveDic3["a215"] = "a215 ";
			this.moveDic4["a215"] = "对即将远行的你挥了挥手中的小手绢：撒哟那拉，记得想我哦！";
		}

		/// <summary>
		/// Joins the sender-side halves around the target name; for example face "a202" and name
		/// "Tom" give "a202 你殷勤地给Tom揉揉肩捶捶腿。". A face outside a200 to a215 throws
		/// KeyNotFoundException from the dictionary indexer.
		/// </summary>
		public string getMoveString(string face, string userName)
		{
			return this.moveDic1[face] + userName + this.moveDic2[face];
		}

		/// <summary>
		/// Builds the receiver-side line the same way, but inserts the local role's name, read from
		/// RoleManager.Instance.roleBaseInfo.name at call time, instead of a given name.
		/// </summary>
		public string getOtherMoveString(string face)
		{
			return this.moveDic3[face] + RoleManager.Instance.roleBaseInfo.name + this.moveDic4[face];
		}

		private void initReply()
		{
			// Keys 0 to 8 hold general quick replies; the second loop adds keys 50 to 59 for a
			// separate group, leaving 9 to 49 unused.
			for (int i = 0; i < 9; i++)
			{
				this.replyDic.Add(i, string.Empty);
			}
			this.replyDic[0] = "答题啦，有专家教授木有？求答案！";
			this.replyDic[1] = "日常任务效率队，愿意的加！";
			this.replyDic[2] = "封神台跪求高手带队，不到30誓不罢休！";
			this.replyDic[3] = "镇妖台三人行，不划水的进进进！";
			this.replyDic[4] = "挂机园，有木有同刷的！VIP+1.5倍者优先！";
			this.replyDic[5] = "友情提示：你的菜熟了！再不收我就不客气啦！";
			this.replyDic[6] = "哥已不在江湖，江湖却有哥的传说！";
			this.replyDic[7] = "不怕虎一样的敌人，就怕猪一样的队友！";
			this.replyDic[8] = "人生最痛苦的事情，莫过于元宝没了！";
			for (int i = 50; i < 60; i++)
			{
				this.replyDic.Add(i, string.Empty);
			}
			this.replyDic[50] = "等你，在寂寞的夜里，想你的微笑，望你的莲香，念你的呼吸，虽然只能在梦中邂逅，不敢正视你的眼神还是让我不离放弃。";
			this.replyDic[51] = "“我爱你”，不但此时，而是一生。保质期：永生永世。";
			this.replyDic[52] = "我希望用我的手来抹平你的忧伤，我希望用我的柔情来温暖你的心房，我希望能牵着你的手去欣赏田园风光，我希望梦想的脚步能带着我腾跃飞翔！";
			this.replyDic[53] = "它很难达成，总是要尽其一生去向那目标努力。它可能在任何地方，我要去每个地方，我将永不止步。如果这就是爱，爱无限。";
			this.replyDic[54] = "真正的爱情并不一定是他人眼中的完美匹配， 而是相爱的人彼此心灵的相互契合，是为了让对方生活得更好而默默奉献。";
			this.replyDic[55] = "因为有你，生命便与众不同，不用誓言，不必承诺，我们只需依了爱缘，以目光为媒，印证三生石上的约定，便牵了手，不必紧握，却永不放松，以自己设计的爱的程式，去演绎一种经典的永恒。";
			this.replyDic[56] = "对于世界而言，你是一个人；但是对于我，你是整个世界。";
			this.replyDic[57] = "你的诞生带给我希望，而我希望带给你幸福。";
			this.replyDic[58] = "你的心可以选择爱我或不爱我，而我的心只能选择爱你或更爱你。";
			this.replyDic[59] = "什么是幸福?那是有了你;什么是无奈?那是情人节的时候却无法与你相伴;什么是爱情?那是你我之间的感觉！";
		}

		/// <summary>
		/// Unlike the emote lookups, an unknown index does not throw: getReply(9) or getReply(60)
		/// returns an empty string.
		/// </summary>
		public string getReply(int index)
		{
			if (!this.replyDic.ContainsKey(index))
			{
				return string.Empty;
			}
			return this.replyDic[index];
		}
	}
}
