/*
 * Three alert kinds, TIP, OK and OKAndCancel, numbered 0, 1 and 2.
 */
namespace BrateLix.HUD.Windows
{
    public enum AlertMessageType
    {
        TIP,
        OK,
        OKAndCancel
    }
}
