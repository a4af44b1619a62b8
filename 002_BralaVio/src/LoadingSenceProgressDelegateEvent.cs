/// <summary>
/// Callback type that reports a text message string and an int percent.
/// </summary>
public delegate void LoadingSenceProgressDelegateEvent(string txtMessage, int percent);
