/// <summary>
/// 引导类型，弱引导（手势引导）为 100 + 安卓端的 show_type
/// </summary>
public enum ENGuideType
{
    enNone = 0,
    enLevel = 1,
    enGetMoney = 2,
    enRedPacket = 3,
    enCoin = 4,
    enEffect = 5,
    enNewuerWelfare = 6,
    enDailyMission = 7,

    enWeak_Destory = 101,
    enWeak_TreasureBox = 102,
    enWeak_PropCoin = 103,
    enWeak_PropRedPacket = 104,
    enWeak_GetMoneyBox = 105,
    enWeak_DailyBox = 106,
    enRefreshDailyChest = 107,
    enWeak_Lottery = 108,
    en_GetMoneyBtn = 109,
    en_Bubble = 110,
    en_QuickCoin = 111,
}

/// <summary>
/// 本地存储的数据类型
/// </summary>
public enum ENPlayerPrefs
{
    enInt,
}

/// <summary>
/// 声音设置开关，0 为设置面板本身
/// </summary>
public enum ENSoundType
{
    enBackGround = 1,
    enGameSound = 2,
    enShock = 3,
    enPromptSound = 4,
}

/// <summary>
/// 消除飘字，值为提示数组的下标
/// </summary>
public enum ENDestroyHints
{
    enGood = 0,
    enIncredible = 1,
    enAwesome = 2,
    enFabulous = 3,
    enGreat = 4,
}

/// <summary>
/// 飘字字体
/// </summary>
public enum ENFontType
{
    enOld = 1,
    enNew = 2,
}

/// <summary>
/// 渠道包
/// </summary>
public enum ProductEnum
{
    BeiKeXiaoXiaoLe = 1,
}
