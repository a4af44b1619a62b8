/// <summary>
/// Value struct that pairs an isError flag with an untyped content object.
/// </summary>
public struct NetWorkData
{
    public bool isError;
    public object content;
}
