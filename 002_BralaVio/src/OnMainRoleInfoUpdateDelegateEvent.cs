/// <summary>
/// 玩家信息更新事件
/// </summary>
public delegate void OnMainRoleInfoUpdateDelegateEvent();
