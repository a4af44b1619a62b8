/// <summary>
/// Parameterless callback type that returns nothing and carries no event data.
/// </summary>
public delegate void DelegateEvent();
