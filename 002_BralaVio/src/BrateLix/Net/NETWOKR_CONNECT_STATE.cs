/// <summary>
/// 连接状态
/// </summary>
namespace BrateLix.Net
{
    /// <summary>
    /// ConnectDelegateEvent passes one of these five values to its handlers as the state argument.
    /// </summary>
    public enum NETWOKR_CONNECT_STATE
    {
        CONNECT_SUCCESS,
        CONNECT_FAILED,
        CONNECT_HTTP_FAILED,
        DISCONNECT,
        CONNECT_CLOSE
    }
}
