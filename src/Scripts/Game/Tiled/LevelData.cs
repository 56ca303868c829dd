/// <summary>
/// 一个关卡布局：Rows 从上到下，每行 TiledMap.COL 个字符，'0' 为空，'1'..'9' 为方块 ID
/// </summary>
public class LevelData
{
	public string[] Rows;
}

/// <summary>
/// 特效合成配置
/// </summary>
public class ComposeData
{
	/// <summary>
	/// 消除数量在 MinCount..MaxCount 之间时合成该特效
	/// </summary>
	public int MinCount;
	public int MaxCount;
	/// <summary>
	/// 特效的破坏数：导弹击中的方块数，炸弹的爆炸半径
	/// </summary>
	public int CrushInfo;
}
