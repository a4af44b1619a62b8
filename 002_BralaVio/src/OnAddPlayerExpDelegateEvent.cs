/// <summary>
/// Callback type that carries two ints, exp and spirit, and returns nothing.
/// </summary>
public delegate void OnAddPlayerExpDelegateEvent(int exp , int spirit);
