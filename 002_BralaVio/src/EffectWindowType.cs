/// <summary>
/// Four values, 0 to 3; ShowEffectWindow handlers receive one of them as type.
/// </summary>
public enum EffectWindowType
{
    AcceptTask,
    FinishTask,

    ADD_EXP,

    ROLE_UP_LEVEL
}
