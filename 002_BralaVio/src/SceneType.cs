public enum SceneType
{
    SinglePlayer,
    MutlPlayer
}
