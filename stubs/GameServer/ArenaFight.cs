// Stand-in of the game's HTTP server: an arena fight started by 49002 and waiting for its 49004 result.
namespace GameServer
{
	public class ArenaFight
	{
		public int id;
		public int attacker;
		public int defender;
		public int revengeOf;	// the attacker's record id when it is a revenge, else 0
	}
}
