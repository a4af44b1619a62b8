/// <summary>
/// Parameterless callback type; handlers receive no data and return nothing.
/// </summary>
public delegate void MaterialComposeDelegateEvent();
