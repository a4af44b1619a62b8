/// <summary>
/// 释放未锁定角色
/// </summary>
public delegate void DaleteUnLockCharacter();
