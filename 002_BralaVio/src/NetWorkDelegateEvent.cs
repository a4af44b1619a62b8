/// <summary>
/// 网络返回数据
/// </summary>
public delegate void NetWorkDelegateEvent(NetWorkData data);
