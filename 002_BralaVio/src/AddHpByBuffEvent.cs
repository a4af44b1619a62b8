/// <summary>
/// Callback type that passes one int, named hp, and returns nothing.
/// </summary>
public delegate void AddHpByBuffEvent(int hp);
