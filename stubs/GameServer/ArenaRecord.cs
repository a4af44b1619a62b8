// Stand-in of the game's HTTP server: one arena fight as one side sees it (win 0 = this side won, 1 = lost, 2 = lost and avenged).
namespace GameServer
{
	public class ArenaRecord
	{
		public int id;
		public int opponent;
		public int win;
	}
}
