// Arena-result reply (game server). Reply keys: "result" (1 win), "get_score", "get_honour" (the player's gains), "get_score1", "get_honour1" (the opponent's), "arena_rank", "arena_score", "honour" (the player's new totals).
using LitJson;

namespace BrateLix.Net.Command
{
    public class SCMD49004 : BaseCommand
    {
        public int result;
        public int getScore;
        public int getHonour;
        public int getScore1;
        public int getHonour1;
        public int arena_rank;
        public int arena_score;
        public int honour;

        public override void PaseData(JsonData data)
        {
            result = ReadInt(data["result"]);
            getScore = ReadInt(data["get_score"]);
            getHonour = ReadInt(data["get_honour"]);
            getScore1 = ReadInt(data["get_score1"]);
            getHonour1 = ReadInt(data["get_honour1"]);
            arena_rank = ReadInt(data["arena_rank"]);
            arena_score = ReadInt(data["arena_score"]);
            honour = ReadInt(data["honour"]);
        }
    }
}
