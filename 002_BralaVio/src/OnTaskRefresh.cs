/// <summary>
/// Parameterless callback type; handlers receive nothing and return nothing.
/// </summary>
public delegate void OnTaskRefresh();
