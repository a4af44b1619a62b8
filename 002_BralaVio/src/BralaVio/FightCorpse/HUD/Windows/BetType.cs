/*
 * Integer codes for three bet types: gold, cash and love.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BetType
    {
        public const int GOLD = 0;
        public const int CASH = 1;
        public const int LOVE = 2;
    }
}
