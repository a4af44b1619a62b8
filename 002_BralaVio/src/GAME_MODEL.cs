/// <summary>
/// 游戏模式
/// </summary>
public enum GAME_MODEL
{
    LOCAL,
    NETWORK
}
