/// <summary>
/// Callback type that carries three ints: type, pid and itemId.
/// </summary>
public delegate void OnPlayerChangeWeaponOrCloth(int type, int pid, int itemId);
