/// <summary>
/// Eight facing directions, numbered counterclockwise from right (1) to down_right (8).
/// </summary>
public enum CharDir
{
    right = 1,
    up_right = 2,
    up = 3,
    up_left = 4,
    left = 5,
    down_left = 6,
    down = 7,
    down_right = 8
}
