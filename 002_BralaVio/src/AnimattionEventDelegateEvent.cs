/// <summary>
/// Callback type that passes one int, named type, and returns nothing.
/// </summary>
public delegate void AnimattionEventDelegateEvent(int type);
