// Dungeon-result reply: exp, gold, cash, score, star, old_level, new_level (goods and gotGoods are read by BaseCommand.CommonInfo).
using LitJson;

namespace BrateLix.Net.Command
{
    public class SCMD15305 : BaseCommand
    {
        public int exp;
        public int gold;
        public int cash;
        public int score;
        public int star;
        public int old_level;
        public int new_level;

        public override void PaseData(JsonData data)
        {
            // "exp" gates all five reward values. When it is present, gold, cash, score and star
            // must be present too; when it is absent, all five stay 0.
            if (data.Keys.Contains("exp"))
            {
                exp = ReadInt(data["exp"]);
                gold = ReadInt(data["gold"]);
                cash = ReadInt(data["cash"]);
                score = ReadInt(data["score"]);
                star = ReadInt(data["star"]);
            }
            // The level fields come as a pair and only when sent. If the pair is absent, both stay
            // 0, so old_level == new_level == 0 means no level data was sent.
            if (data.Keys.Contains("old_level"))
            {
                old_level = ReadInt(data["old_level"]);
                new_level = ReadInt(data["new_level"]);
            }
        }
    }
}
