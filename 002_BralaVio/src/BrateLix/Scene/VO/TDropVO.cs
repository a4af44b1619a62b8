/*
 * Plain record for one drop entry: its id, an item string and a code.
 */
namespace BrateLix.Scene.VO
{
    public class TDropVO
    {
        public int drop_id;
        public string itemStr;
        public string code;
    }
}
