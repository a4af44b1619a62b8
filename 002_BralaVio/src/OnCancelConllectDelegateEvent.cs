/// <summary>
/// Callback type that passes one int, named mid, to its handlers.
/// </summary>
public delegate void OnCancelConllectDelegateEvent(int mid);
