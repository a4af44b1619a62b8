/// <summary>
/// Callback type that carries one bool, isPress, and returns nothing.
/// </summary>
public delegate void ButtonPressDelegateEvent(bool isPress);
