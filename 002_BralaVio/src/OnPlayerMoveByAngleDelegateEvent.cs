/// <summary>
/// Callback type that carries three ints: id, speed and angle.
/// </summary>
public delegate void OnPlayerMoveByAngleDelegateEvent(int id, int speed, int angle);
