/// <summary>
/// 发送协议回调
/// </summary>
public delegate void PingDelegateEvent(int pingTime);
