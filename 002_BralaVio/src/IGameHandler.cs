/// <summary>
/// Six parameterless void hooks; the calling code decides the order they run in.
/// </summary>
public interface IGameHandler
{

    void OnInitialize();
    void OnUpdate();

    /// <summary>
    /// HUD更新
    /// </summary>
    void OnHUD();

    void OnLateUpdate();

    void OnDispose();

    void OnDisconnect();
}
