// Stand-in of the game's HTTP server: the state it keeps (players, friends, chat, arena, challenge) and the rows its replies carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace GameServer
{
	public class State
	{
		public const int ARENA_RESTORE = 1800, CHALLENGE_TIMES = 5, CHALLENGE_RESTORE = 3600, FRESH_TIME = 60, OPPONENTS = 4;
		public const int FIGHT_MINUTES = 3, HELPER_HOURS = 24, MESSAGES = 30, FRIENDS_MAX = 50;
		static readonly string[] USER_INTS = { "gold", "cash", "sex", "career", "hp", "level", "exp", "exp_lim", "def", "hit", "dodge", "crit", "ten",
			"attack", "speed", "weapon_speed", "att_distan", "penetration", "ant_penetration", "bullet_num", "reload_speed", "crit_hurt", "exp_get",
			"euip_drop", "glod_get", "skill_cd", "skill_effct_delay", "skill_tigger", "skill_effect_anti", "tjbq_anti", "wxcfq_anti", "sdq_anti",
			"jjbq_anti", "cfq_anti", "qjq_anti", "tried", "love", "vip" };
		static readonly string[] ATTR_INTS = { "hp", "def", "hit", "attack", "dodge", "crit", "ten", "speed", "weapon_speed", "att_distan", "penetration",
			"ant_penetration", "bullet_num", "reload_speed", "crit_hurt", "exp_get", "euip_drop", "glod_get", "skill_cd", "skill_effct_delay",
			"skill_tigger", "skill_effect_anti", "tjbq_anti", "wxcfq_anti", "sdq_anti", "jjbq_anti", "cfq_anti", "qjq_anti" };
		static readonly string[] GOODS_INTS = { "id", "location", "type", "subtype", "goods_id", "num", "hp", "mp", "level", "attack", "def", "hit",
			"dodge", "crit", "ten", "speed", "weapon_speed", "att_distan", "penetration", "ant_penetration", "bullet_num", "reload_speed", "crit_hurt",
			"exp_get", "euip_drop", "glod_get", "skill_cd", "skill_effct_delay", "skill_tigger", "skill_effect_anti", "tjbq_anti", "wxcfq_anti",
			"sdq_anti", "jjbq_anti", "cfq_anti", "qjq_anti", "star", "isUpStar", "quality", "energy", "stren_num", "polish_num", "exp", "max_exp",
			"motility", "tired", "skillId" };
		static readonly string[] GOODS_STRINGS = { "parts", "holes", "polish_pro", "new_polish_pro", "randpro" };
		const string DES_KEY = "CHANGEME";	// the game's key (BaseModle.encryptKey)

		public int version;
		public string filesDir;
		public List<Player> players = new List<Player>();
		public List<JsonData> messages = new List<JsonData>();
		public Dictionary<int, JsonData> linkedGoods = new Dictionary<int, JsonData>();	// goods shown in chat, by the id the message names
		public Dictionary<int, ArenaFight> fights = new Dictionary<int, ArenaFight>();
		int nextId;

		public int NextId() { return ++nextId; }

		public Player GetPlayer(string session)
		{
			Player p = players.FirstOrDefault(x => x.session == session);
			if (p == null)
			{
				p = new Player { uid = players.Count + 1, session = session };
				players.Add(p);
			}
			return p;
		}

		public Player Find(int uid)
		{
			return players.FirstOrDefault(x => x.uid == uid && x.info != null);
		}

		public IEnumerable<Player> Named() { return players.Where(x => x.info != null); }

		// pi, ei, pa as NetManager sends them: the tables as JSON, DES-encrypted the game's way, in hex.
		public void TakeTables(Player p, string pi, string ei, string pa)
		{
			if (!string.IsNullOrEmpty(pi))
			{
				bool first = p.info == null;
				p.info = Decode(pi);
				p.honour = Int(p.info, "honour");
				if (first) p.score = Int(p.info, "arena_score");
			}
			if (!string.IsNullOrEmpty(ei)) p.equip = Decode(ei);
			if (!string.IsNullOrEmpty(pa)) p.attr = Decode(pa);
		}

		JsonData Decode(string hex)
		{
			string text = Decrypt(hex).Trim();
			return text == string.Empty ? null : JsonMapper.ToObject(text);
		}

		public static string Decrypt(string hex)
		{
			byte[] data = Convert.FromHexString(hex);
			using (DES des = DES.Create())
			{
				des.Key = des.IV = Encoding.ASCII.GetBytes(DES_KEY);
				return Encoding.UTF8.GetString(des.DecryptCbc(data, des.IV));
			}
		}

		public static int Int(JsonData data, string key)
		{
			if (data == null || !data.IsObject || !data.Keys.Contains(key)) return 0;
			return Int(data[key]);
		}

		public static int Int(JsonData v)
		{
			if (v == null) return 0;
			if (v.IsInt) return (int)v;
			if (v.IsLong) return (int)(long)v;
			if (v.IsDouble) return (int)(double)v;
			if (v.IsBoolean) return (bool)v ? 1 : 0;
			double d;
			return v.IsString && double.TryParse((string)v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
		}

		public static string Str(JsonData data, string key)
		{
			if (data == null || !data.IsObject || !data.Keys.Contains(key) || data[key] == null) return string.Empty;
			return data[key].IsString ? (string)data[key] : data[key].ToJson();
		}

		public static JsonData Obj() { JsonData d = new JsonData(); d.SetJsonType(JsonType.Object); return d; }
		public static JsonData Arr() { JsonData d = new JsonData(); d.SetJsonType(JsonType.Array); return d; }

		public IEnumerable<JsonData> EquipRows(Player p)
		{
			if (p.equip == null) yield break;
			if (p.equip.IsArray) { for (int i = 0; i < p.equip.Count; i++) yield return p.equip[i]; }
			else if (p.equip.IsObject && p.equip.Keys.Contains("goods_id")) yield return p.equip;
		}

		// one goods row with every key BaseCommand.PaseGoodsInfo reads
		public static JsonData GoodsRow(JsonData src)
		{
			JsonData row = Obj();
			foreach (string k in GOODS_INTS) row[k] = Int(src, k);
			foreach (string k in GOODS_STRINGS) row[k] = Str(src, k);
			return row;
		}

		// the player row as BaseCommand.PaseUserInfo reads it, made from pi/ei/pa as the game's BaseModle.getPlayerInfo makes its own
		public JsonData UserInfo(Player p)
		{
			JsonData u = Obj();
			u["id"] = p.uid;
			u["nickname"] = Str(p.info, "nickname");
			foreach (string k in USER_INTS) u[k] = Int(p.info, k);
			u["honour"] = p.honour;
			u["arena_score"] = p.score;
			u["arena_rank"] = Rank(p);
			JsonData weapon = Obj();
			weapon["gunbody"] = "0";
			weapon["parts"] = string.Empty;
			int cloth = Int(p.info, "cloth");
			JsonData goods = Arr();
			foreach (JsonData g in EquipRows(p))
			{
				int type = Int(g, "type"), sub = Int(g, "subtype");
				if (type == 1 && sub > 99 && sub < 106)
				{
					weapon["gunbody"] = Int(g, "goods_id").ToString();
					weapon["parts"] = Str(g, "parts");
				}
				else if (type == 5 && sub == 6) cloth = Int(g, "goods_id");
				goods.Add(GoodsRow(g));
			}
			u["weapon"] = weapon;
			u["cloth"] = cloth;
			u["goods"] = goods;
			if (p.attr != null && p.attr.IsObject)
			{
				JsonData a = Obj();
				foreach (string k in ATTR_INTS) a[k] = Int(p.attr, k);
				u["addtion_attribute"] = a;
			}
			return u;
		}

		// a user row of the friend and arena lists (SCMD15600 "list", SCMD49003); idKey names the id as each list reads it
		public JsonData UserRow(Player p, int state, string idKey)
		{
			JsonData r = Obj();
			r[idKey] = p.uid;
			r["nickname"] = Str(p.info, "nickname");
			r["sex"] = Int(p.info, "sex");
			r["level"] = Int(p.info, "level");
			r["arena_score"] = p.score;
			r["state"] = state;
			r["flight_time"] = 0;
			return r;
		}

		public List<Player> Ranking()
		{
			return Named().OrderByDescending(x => x.score).ThenBy(x => x.uid).ToList();
		}

		public int Rank(Player p) { return p.info == null ? 0 : Ranking().IndexOf(p) + 1; }

		public List<Player> ChallengeRanking()
		{
			return Named().Where(x => x.sumTimes > 0).OrderByDescending(x => x.wave).ThenByDescending(x => x.bestScore).ThenBy(x => x.uid).ToList();
		}

		// counts that come back one every period up to max; returns the seconds to the next one (0 when full)
		public static int Restore(ref int num, ref DateTime since, int max, int period)
		{
			DateTime now = DateTime.UtcNow;
			if (num < 0 || num >= max)
			{
				if (num < 0 || num > max) num = max;
				since = now;
				return 0;
			}
			int n = (int)((now - since).TotalSeconds / period);
			num = Math.Min(max, num + n);
			since = since.AddSeconds(n * period);
			if (num >= max)
			{
				since = now;
				return 0;
			}
			return Math.Max(1, period - (int)(now - since).TotalSeconds);
		}

		public int ArenaTime(Player p)
		{
			return Restore(ref p.arenaNum, ref p.arenaSince, Math.Max(1, Int(p.info, "arena_max_num")), ARENA_RESTORE);
		}

		public int ChallengeTime(Player p)
		{
			return Restore(ref p.leftTimes, ref p.leftSince, CHALLENGE_TIMES, CHALLENGE_RESTORE);
		}

		public void PickOpponents(Player p)
		{
			int rank = Rank(p);
			List<Player> others = Ranking().Where(x => x != p).ToList();
			Random random = new Random();
			p.opponents = others.OrderBy(x => Math.Abs(Rank(x) - rank) + random.Next(3)).Take(OPPONENTS).Select(x => x.uid).ToList();
			p.beaten.Clear();
		}

		// the update files: every file under filesDir, by its path relative to it
		public List<string> Files()
		{
			if (string.IsNullOrEmpty(filesDir) || !Directory.Exists(filesDir)) return new List<string>();
			return Directory.GetFiles(filesDir, "*", SearchOption.AllDirectories)
				.Select(f => Path.GetRelativePath(filesDir, f).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal).ToList();
		}
	}
}
