/// <summary>
/// Callback type that passes a single int id to its handlers.
/// </summary>
public delegate void MonsterDeathDelegateEvent(int id);
