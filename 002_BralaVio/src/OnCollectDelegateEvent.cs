/// <summary>
/// Callback type that passes an int result to its subscribed handlers.
/// </summary>
public delegate void OnCollectDelegateEvent(int result);
