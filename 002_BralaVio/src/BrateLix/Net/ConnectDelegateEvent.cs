/*
 * Callback type that reports a socketSN, a NETWOKR_CONNECT_STATE value and a message string.
 */
namespace BrateLix.Net
{
    public delegate void ConnectDelegateEvent(int socketSN, NETWOKR_CONNECT_STATE state, string msg);
}
