// Stand-in of the game's HTTP server: an HTTP listener on 127.0.0.1 that answers the netcmdList commands with the JSON their SCMD classes read.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LitJson;

namespace GameServer
{
	public class Server
	{
		private HttpListener listener;
		public readonly State State = new State();
		public string Url { get; private set; }
		public TextWriter Log;

		public Server(int version, string filesDir)
		{
			State.version = version;
			State.filesDir = filesDir;
		}

		// port 0 takes a free one
		public void Start(int port)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Url = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			listener.Close();
		}

		private async Task Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					break;
				}
				Serve(ctx);
			}
		}

		private void Serve(HttpListenerContext ctx)
		{
			int status = 200;
			string type = "application/json; charset=utf-8";
			byte[] body;
			try
			{
				string path = ctx.Request.Url.AbsolutePath;
				if (path.StartsWith("/files/"))
				{
					string root = Path.GetFullPath(State.filesDir ?? ".") + Path.DirectorySeparatorChar;
					string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path.Substring(7))));
					if (State.filesDir != null && file.StartsWith(root) && File.Exists(file))
					{
						body = File.ReadAllBytes(file);
						type = "application/octet-stream";
					}
					else
					{
						status = 404;
						body = Encoding.UTF8.GetBytes("no such file");
					}
				}
				else
				{
					Dictionary<string, string> form = ReadForm(ctx.Request);
					int cmd;
					string reply = int.TryParse(ctx.Request.QueryString["cmd"], out cmd) ? Handle(cmd, ctx.Request.QueryString, form) : null;
					if (reply == null)
					{
						status = 404;
						reply = "unknown command";
					}
					if (Log != null) Log.WriteLine("c=" + ctx.Request.QueryString["c"] + " cmd=" + cmd + " session=" + Field(form, "session_id") + " -> " + reply);
					body = Encoding.UTF8.GetBytes(reply);
				}
			}
			catch (Exception e)
			{
				status = 500;
				body = Encoding.UTF8.GetBytes(e.ToString());
				if (Log != null) Log.WriteLine(e);
			}
			try
			{
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = type;
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			if (!request.HasEntityBody) return form;
			string text;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}

		private static string Field(Dictionary<string, string> form, string key)
		{
			string v;
			return form.TryGetValue(key, out v) ? v : string.Empty;
		}

		private static int IntField(Dictionary<string, string> form, string key)
		{
			int v;
			return int.TryParse(Field(form, key), out v) ? v : 0;
		}

		private static string Error(string text)
		{
			JsonData r = State.Obj();
			r["error"] = text;
			return r.ToJson();
		}

		private string Handle(int cmd, NameValueCollection query, Dictionary<string, string> f)
		{
			State s = State;
			JsonData r = State.Obj();
			if (cmd == 20001)
			{
				// a client that names its version (query or form "version", StartSence sends the stored one) that is current gets no files
				int have;
				bool current = int.TryParse(query["version"] ?? Field(f, "version"), out have) && have >= s.version;
				JsonData v = State.Obj(), list = State.Arr();
				List<string> files = current ? new List<string>() : s.Files();
				for (int i = 0; i < files.Count; i++)
				{
					JsonData file = State.Obj();
					file["id"] = i + 1;
					file["type"] = Path.GetExtension(files[i]).TrimStart('.');
					file["name"] = files[i];
					file["path"] = Url + "files/" + string.Join("/", files[i].Split('/').Select(Uri.EscapeDataString));
					list.Add(file);
				}
				v["id"] = s.version;
				v["isappstore"] = 0;
				v["updateURL"] = Url + "files/";
				v["fileList"] = list;
				r["version"] = v;
				return r.ToJson();
			}
			string session = Field(f, "session_id");
			Player p = s.GetPlayer(session != string.Empty ? session : "pid:" + Field(f, "pid"));
			s.TakeTables(p, Field(f, "pi"), Field(f, "ei"), Field(f, "pa"));
			Player o = s.Find(IntField(f, "uid"));
			switch (cmd)
			{
				case 15500:	// notices and chat after message "id", newest first; applications not yet seen
				case 15501:	// chat "message" of "type"
					if (cmd == 15501 && Field(f, "message").Trim() != string.Empty) AddMessage(p, IntField(f, "type"), Field(f, "message").Trim(), string.Empty);
					int last = cmd == 15500 ? IntField(f, "id") : 0;
					r["messages"] = Rows(s.messages.Where(m => State.Int(m, "id") > last).Reverse().Take(State.MESSAGES));
					if (cmd == 15500) r["friend_apply"] = Applies(p, true);
					break;
				case 15600:	// lists: "type" 0 friends, 2 applications, 3 recommended
					int type = IntField(f, "type");
					r["type"] = type;
					r["list"] = type == 2 ? Applies(p, false) : type == 3 ? Recommended(p, "player_id") : Friends(p, "player_id");
					r["friend_apply"] = Applies(p, false);
					r["friend_recommond"] = Recommended(p, "id");
					break;
				case 15601:	// search by name (or id)
					string key = Field(f, "keyword").Trim();
					r["type"] = 1;
					r["list"] = Rows(s.Named().Where(x => x != p && key != string.Empty
						&& (State.Str(x.info, "nickname").Contains(key, StringComparison.OrdinalIgnoreCase) || x.uid.ToString() == key))
						.Select(x => s.UserRow(x, 0, "player_id")));
					break;
				case 15602:	// apply to "uid"
					if (o == null || o == p) return Error("No such player.");
					if (p.friends.Contains(o.uid)) return Error("You are friends already.");
					if (p.friends.Count >= State.FRIENDS_MAX || o.friends.Count >= State.FRIENDS_MAX) return Error("The friend list is full.");
					if (!o.applies.ContainsKey(p.uid)) o.applies[p.uid] = 0;
					r["type"] = 2;
					break;
				case 15603:	// "type" 0 applications seen, 1 accept "uid", 2 refuse "uid"
					int act = IntField(f, "type");
					r["type"] = 2;
					if (act == 0)
					{
						foreach (int a in p.applies.Keys.ToList()) p.applies[a] = 3;
						r["friend_apply"] = Applies(p, false);
						break;
					}
					if (o == null || !p.applies.ContainsKey(o.uid)) return Error("There is no friend application from this player.");
					if (act == 1 && p.friends.Count >= State.FRIENDS_MAX) return Error("The friend list is full.");
					p.applies.Remove(o.uid);
					JsonData gone = s.UserRow(o, act == 1 ? 1 : 2, "player_id");
					r["friend_apply"] = Rows(new[] { gone });
					if (act == 1)
					{
						o.applies.Remove(p.uid);
						p.friends.Add(o.uid);
						o.friends.Add(p.uid);
						p.gone.Remove(o.uid);
						o.gone.Remove(p.uid);
						r["friend"] = Rows(new[] { FriendRow(p, o, "friend_id") });
					}
					break;
				case 15604:	// delete friend "uid"
					if (o != null && p.friends.Remove(o.uid))
					{
						o.friends.Remove(p.uid);
						o.gone.Add(p.uid);
						JsonData exFriend = s.UserRow(o, 1, "friend_id");
						exFriend["flight_time"] = 0;
						r["friend"] = Rows(new[] { exFriend });
					}
					r["type"] = 0;
					break;
				case 15605:	// give love to friend "uid", once a day
					if (o == null || !p.friends.Contains(o.uid)) return Error("This player is not your friend.");
					DateTime given;
					if (p.loveGiven.TryGetValue(o.uid, out given) && given.Date == DateTime.UtcNow.Date) return Error("You have given love to this friend today.");
					p.loveGiven[o.uid] = DateTime.UtcNow;
					o.loveReceived++;
					r["type"] = 0;
					break;
				case 15606:	// player "uid"; "type" 1 takes a friend along into a dungeon
					if (o == null) return Error("No such player.");
					if (IntField(f, "type") == 1) p.helped[o.uid] = DateTime.UtcNow;
					r["userinfo"] = s.UserInfo(o);
					break;
				case 30002:	// goods "gid" linked in chat
					JsonData goods;
					if (!s.linkedGoods.TryGetValue(IntField(f, "gid"), out goods)) return Error("No such goods.");
					r["goodsinfo"] = goods;
					break;
				case 30006:	// broadcast of a rare draw: "message", "goodsInfo" = the goods row
					string link = string.Empty;
					string info = Field(f, "goodsInfo").Trim();
					if (info.StartsWith("{"))
					{
						JsonData linked = State.GoodsRow(JsonMapper.ToObject(info));
						int gid = s.NextId();
						s.linkedGoods[gid] = linked;
						link = State.Int(linked, "goods_id") + "|" + gid;
					}
					AddMessage(p, 4, Field(f, "message"), link);
					break;
				case 30008:	// action log
					p.log.Add(Field(f, "action") + " " + Field(f, "param"));
					break;
				case 49002:	// arena challenge "uid", "fid" = the lost fight to avenge
					int fid = IntField(f, "fid");
					if (o == null || o == p) return Error("No such player.");
					if (fid > 0 && !p.records.Any(x => x.id == fid && x.opponent == o.uid && x.win == 1)) return Error("There is no fight to avenge.");
					s.ArenaTime(p);
					if (p.arenaNum <= 0) return Error("No arena challenges left.");
					p.arenaNum--;
					ArenaFight fight = new ArenaFight { id = s.NextId(), attacker = p.uid, defender = o.uid, revengeOf = fid };
					s.fights[fight.id] = fight;
					r["arena_id"] = fight.id;
					r["userinfo"] = s.UserInfo(o);
					r["challenge_time"] = s.ArenaTime(p);
					r["challenge_num"] = p.arenaNum;
					break;
				case 49004:	// arena result: DES("arena_id|result"), result 1 = won
					string[] res = State.Decrypt(Field(f, "result")).Split('|');
					ArenaFight done;
					if (!s.fights.TryGetValue(int.Parse(res[0]), out done) || done.attacker != p.uid) return Error("No such arena fight.");
					s.fights.Remove(done.id);
					o = s.Find(done.defender);
					bool won = res.Length > 1 && res[1].Trim() == "1";
					int gs = won ? 10 : -Math.Min(5, p.score), gh = won ? 10 : 2, gs1 = won ? -Math.Min(5, o.score) : 5;
					p.score += gs;
					p.honour += gh;
					o.score += gs1;
					p.records.Insert(0, new ArenaRecord { id = s.NextId(), opponent = o.uid, win = won ? 0 : 1 });
					o.records.Insert(0, new ArenaRecord { id = s.NextId(), opponent = p.uid, win = won ? 1 : 0 });
					if (p.records.Count > 20) p.records.RemoveAt(20);
					if (o.records.Count > 20) o.records.RemoveAt(20);
					if (won)
					{
						p.beaten.Add(o.uid);
						foreach (ArenaRecord avenged in p.records.Where(x => x.id == done.revengeOf)) avenged.win = 2;
					}
					r["result"] = won ? 1 : 2;
					r["get_score"] = gs;
					r["get_honour"] = gh;
					r["get_score1"] = gs1;
					r["get_honour1"] = 0;
					r["arena_rank"] = s.Rank(p);
					r["arena_score"] = p.score;
					r["honour"] = p.honour;
					r["challenge_time"] = s.ArenaTime(p);
					r["challenge_num"] = p.arenaNum;
					break;
				case 49003:	// arena: info and lists
				case 49006:	// new opponents
				case 49007:	// the restored challenge count
					if (cmd == 49006)
					{
						if (p.freshUntil > DateTime.UtcNow) return Error("The opponents cannot be changed yet.");
						s.PickOpponents(p);
						p.freshUntil = DateTime.UtcNow.AddSeconds(State.FRESH_TIME);
					}
					if (p.opponents.Count == 0) s.PickOpponents(p);
					List<Player> ranking = s.Ranking();
					r["arena_rank"] = s.Rank(p);
					r["arena_score"] = p.score;
					r["honour"] = p.honour;
					r["fight_time"] = State.FIGHT_MINUTES;
					r["fresh_time"] = Math.Max(0, (int)Math.Ceiling((p.freshUntil - DateTime.UtcNow).TotalSeconds));
					r["challenge"] = Rows(p.opponents.Select(s.Find).Where(x => x != null).Select(x => ArenaRow(x, x.uid, p.beaten.Contains(x.uid) ? 1 : 0, 0)));
					r["rank"] = Rows(ranking.Take(50).Select(x => ArenaRow(x, x.uid, 0, 0)));
					r["fight"] = Rows(p.records.Where(x => s.Find(x.opponent) != null).Select(x => ArenaRow(s.Find(x.opponent), x.id, 0, x.win)));
					r["challenge_time"] = s.ArenaTime(p);
					r["challenge_num"] = p.arenaNum;
					break;
				case 59001:	// challenge info and ranking
				case 59003:	// challenge result: DES("wave|maxKill|kills")
					if (cmd == 59003)
					{
						int[] v = State.Decrypt(Field(f, "result")).Split('|').Select(x => int.Parse(x.Trim())).ToArray();
						int score = v[0] * 100 + (v.Length > 2 ? v[2] * 10 : 0) + (v.Length > 1 ? v[1] * 5 : 0);
						p.sumTimes++;
						if (v[0] > p.wave || (v[0] == p.wave && score > p.bestScore))
						{
							p.wave = v[0];
							p.bestScore = score;
						}
						r["score"] = score;
					}
					List<Player> board = s.ChallengeRanking();
					JsonData ci = State.Obj();
					ci["last_time"] = s.ChallengeTime(p);
					ci["wave"] = p.wave;
					ci["score"] = p.bestScore;
					ci["rank"] = board.IndexOf(p) + 1;
					ci["sum_times"] = p.sumTimes;
					ci["left_times"] = p.leftTimes;
					ci["total_times"] = State.CHALLENGE_TIMES;
					r["challengeInfo"] = ci;
					r["challengeRank"] = Rows(board.Take(20).Select(x => {
						JsonData cr = State.Obj();
						cr["player_id"] = x.uid;
						cr["nickname"] = State.Str(x.info, "nickname");
						cr["wave"] = x.wave;
						return cr;
					}));
					break;
				case 59004:	// start a challenge: takes one try
					s.ChallengeTime(p);
					if (p.leftTimes <= 0) return Error("No challenge tries left.");
					p.leftTimes--;
					break;
				default:
					return null;
			}
			return r.ToJson();
		}

		private void AddMessage(Player p, int type, string content, string goodsinfo)
		{
			JsonData m = State.Obj();
			m["id"] = State.NextId();
			m["uid"] = p.uid;
			m["vip"] = State.Int(p.info, "vip");
			m["nickname"] = State.Str(p.info, "nickname");
			m["type"] = type;
			m["content"] = content;
			m["goodsinfo"] = goodsinfo;
			m["time"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			State.messages.Add(m);
		}

		private static JsonData Rows(IEnumerable<JsonData> rows)
		{
			JsonData list = State.Arr();
			foreach (JsonData row in rows) list.Add(row);
			return list;
		}

		// friend row; flight_time = seconds until the friend can be taken along into a dungeon again
		private JsonData FriendRow(Player p, Player friend, string idKey)
		{
			JsonData row = State.UserRow(friend, 0, idKey);
			DateTime at;
			row["flight_time"] = p.helped.TryGetValue(friend.uid, out at) ? Math.Max(0, (int)(at.AddHours(State.HELPER_HOURS) - DateTime.UtcNow).TotalSeconds) : 0;
			return row;
		}

		// the friends, then once each the friends that have gone (state 1)
		private JsonData Friends(Player p, string idKey)
		{
			List<JsonData> rows = p.friends.Select(State.Find).Where(x => x != null).Select(x => FriendRow(p, x, idKey)).ToList();
			foreach (Player x in p.gone.Select(State.Find).Where(x => x != null))
			{
				JsonData row = State.UserRow(x, 1, idKey);
				row["flight_time"] = 0;
				rows.Add(row);
			}
			p.gone.Clear();
			return Rows(rows);
		}

		private JsonData Applies(Player p, bool unseenOnly)
		{
			return Rows(p.applies.Where(a => !unseenOnly || a.Value == 0).Select(a => new { who = State.Find(a.Key), a.Value })
				.Where(a => a.who != null).Select(a => State.UserRow(a.who, a.Value, "player_id")));
		}

		// named players that are neither friends nor in an application with this one, nearest level first
		private JsonData Recommended(Player p, string idKey)
		{
			int level = State.Int(p.info, "level");
			return Rows(State.Named().Where(x => x != p && !p.friends.Contains(x.uid) && !p.applies.ContainsKey(x.uid) && !x.applies.ContainsKey(p.uid))
				.OrderBy(x => Math.Abs(State.Int(x.info, "level") - level)).ThenBy(x => x.uid).Take(10).Select(x => State.UserRow(x, 0, idKey)));
		}

		private JsonData ArenaRow(Player x, int id, int state, int win)
		{
			JsonData row = State.UserRow(x, state, "player_id");
			row["id"] = id;
			row["win"] = win;
			return row;
		}
	}
}
