/// <summary>
/// 消除流程的状态
/// </summary>
public enum FSStateType
{
    FSDestroyBlockers,
    FSFalling,
    FSCheckEnd,
    FSGameEnd,
}

/// <summary>
/// 关卡状态
/// </summary>
public enum ENPlayState
{
    enPerpare,
    enFlayAnim,
    enPlay,
    enEnd,
}

/// <summary>
/// 应用状态
/// </summary>
public enum ENState
{
    enGamePlay,
}
