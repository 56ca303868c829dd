/// <summary>
/// 对象池预制体路径（Resources 下）
/// </summary>
public static class GlobalResPath
{
    /// <summary>
    /// Each path is relative to a Resources folder and has no file extension; QuickCoinRoot passes
    /// FlyCoinPath to the resource pool. If a prefab moves, its constant must be changed to match.
    /// </summary>
    public const string Blocker = "Prefabs/Game/Blocker";
    public const string SameColorDestroy = "Prefabs/Effect/SameColorDestroy";
    public const string SameColorLine = "Prefabs/Effect/SameColorLine";
    public const string SameColorClose = "Prefabs/Effect/SameColorClose";
    public const string SquareArtRoot = "Prefabs/Effect/SquareArtRoot";
    public const string SquareBang = "Prefabs/Effect/SquareBang";
    public const string SquareNormalBang = "Prefabs/Effect/SquareNormalBang";
    public const string EffectShowScore = "Prefabs/Effect/EffectShowScore";
    public const string FlyScorePath = "Prefabs/Effect/FlyScore";
    public const string FlyCoinPath = "Prefabs/Effect/FlyCoins";
    public const string UICtrlSoundSwitchPath = "Prefabs/UI/UICtrlSoundSwitch";
}
