/// <summary>
/// SinglePlayer, HOME and FIGHT all equal 0; only MutlPlayer equals 1.
/// </summary>
public enum SceneType
{
    SinglePlayer,
    MutlPlayer,
    HOME = 0,
    FIGHT = 0
}
