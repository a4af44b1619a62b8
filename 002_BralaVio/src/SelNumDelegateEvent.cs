/// <summary>
/// Callback type that carries one int, named num, to its handlers.
/// </summary>
public delegate void SelNumDelegateEvent(int num);
