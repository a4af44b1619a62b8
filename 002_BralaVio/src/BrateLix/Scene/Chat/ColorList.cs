/*
 * Maps five fixed chat colour values to type numbers 1 to 5 and back. Any value or number outside
 * the table falls back to the first colour.
 */
namespace BrateLix.Scene.Chat
{
    public class ColorList
    {
        public static uint COLOR1 = 0xFFF000;
        public static uint COLOR2 = 0xFB5C00;
        public static uint COLOR3 = 0xB0B0B0;
        public static uint COLOR4 = 0x5226C5;
        public static uint COLOR5 = 0x94E34A;
        public static string CLICK_COLOR = "clickColor";
        public static uint getColorType(uint color)
        {
            if (color == COLOR1) {
                return (uint)1;
            } else if (color == COLOR2) {
                return (uint)2;
            } else if (color == COLOR3) {
                return (uint)3;
            } else if (color == COLOR4) {
                return (uint)4;
            } else if (color == COLOR5) {
                return (uint)5;
            } else {
                return (uint)1;
            }
        }

        /// <summary>
        /// Returns the colour as a decimal string, since uint.ToString uses decimal digits by
        /// default.
        /// </summary>
        public static string dencodeColorType(int color)
        {
            if (color == 1) {
                return COLOR1.ToString();
            } else if (color == 2) {
                return COLOR2.ToString();
            } else if (color == 3) {
                return COLOR3.ToString();
            } else if (color == 4) {
                return COLOR4.ToString();
            } else if (color == 5) {
                return COLOR5.ToString();
            } else {
                return COLOR1.ToString();
            }
        }
    }
}
