/// <summary>
/// Callback type that carries two ints, monsterId and tipType, and returns nothing.
/// </summary>
public delegate void OnReFreshTaskDataDelegateEvent(int monsterId, int tipType);
