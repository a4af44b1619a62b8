/// <summary>
/// Callback type that passes one int id to each handler.
/// </summary>
public delegate void RemoveMonsterDelegateEvent(int id);
