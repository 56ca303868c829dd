/// <summary>
/// 方块类型，特效类型的值即 LevelManager.ComposeDatas 的键（3,4,5）
/// </summary>
public enum ENBlockerType
{
    enNone = 0,
    enBase = 1,
    enArea = 3,
    enSameColor = 4,
    enSquare = 5,
}

/// <summary>
/// 方块动画
/// </summary>
public enum ENBlockerAnima
{
    enTips,
}

/// <summary>
/// 方块上的附件（收集物），值与安卓端 CollectAnimData.type 一致
/// </summary>
public enum ENCollectType
{
    enNone = 0,
    enCoin = 1,
    enRedPacket = 2,
    enDailyChest = 3,
    enPiggyStorage = 4,
}
