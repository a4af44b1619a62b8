/*
 * Plain record of a player's progress on one map: city and map ids, score, three star values,
 * visibility, three status values and a level.
 */
namespace BrateLix.Scene.VO.map
{
    public class OpenMapVO
    {
        public int city_id;
        public int map_id;
        public int score;
        public int star_1;
        public int star_2;
        public int star_3;
        public bool isShow;
        public int status_1;
        public int status_2;
        public int status_3;
        public int level;

    }
}
