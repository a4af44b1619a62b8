// Stand-in of the game's HTTP server: one player that has posted to it, with what the server keeps of them.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public class Player
	{
		public int uid;
		public string session;
		public JsonData info;	// pi: the player table
		public JsonData equip;	// ei: the equipped goods rows
		public JsonData attr;	// pa: the added attributes
		public HashSet<int> friends = new HashSet<int>();
		public Dictionary<int, int> applies = new Dictionary<int, int>();	// applicant -> 0 unseen, 3 seen
		public HashSet<int> gone = new HashSet<int>();	// ex-friends the client has not been told of
		public Dictionary<int, DateTime> helped = new Dictionary<int, DateTime>();	// friend -> last taken as dungeon helper
		public Dictionary<int, DateTime> loveGiven = new Dictionary<int, DateTime>();
		public int loveReceived;
		public int score, honour, arenaNum = -1;
		public DateTime arenaSince, freshUntil;
		public List<int> opponents = new List<int>();
		public HashSet<int> beaten = new HashSet<int>();
		public List<ArenaRecord> records = new List<ArenaRecord>();
		public int wave, bestScore, sumTimes, leftTimes = -1;
		public DateTime leftSince;
		public List<string> log = new List<string>();
	}
}
