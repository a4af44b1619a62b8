/// <summary>
/// Callback type that passes a single int id to each handler.
/// </summary>
public delegate void PlayerLeaveDelegateEvent(int id);
