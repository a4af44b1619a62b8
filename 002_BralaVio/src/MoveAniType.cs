/// <summary>
/// Movement animation kinds, numbered from zero: left, back, right.
/// </summary>
public enum MoveAniType
{
    Left = 0,
    Back = 1,
    Right = 2
}
