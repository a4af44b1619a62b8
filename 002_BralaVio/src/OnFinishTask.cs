/// <summary>
/// Callback type that hands one int result to each handler.
/// </summary>
public delegate void OnFinishTask(int result);
