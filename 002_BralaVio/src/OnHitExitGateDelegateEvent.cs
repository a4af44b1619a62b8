/// <summary>
/// Parameterless callback type with no data and no return value.
/// </summary>
public delegate void OnHitExitGateDelegateEvent();
