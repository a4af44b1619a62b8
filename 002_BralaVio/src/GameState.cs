/// <summary>
/// 游戏状态
/// </summary>
public enum GameState
{
    GET_GAME_IP, LOGINING, LOGIN_FAILE, LOGINED, ENTER_SENCE
}
