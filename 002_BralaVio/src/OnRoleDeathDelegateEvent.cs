/// <summary>
/// Callback type that passes one int, named reslut, to its handlers.
/// </summary>
public delegate void OnRoleDeathDelegateEvent(int reslut);
