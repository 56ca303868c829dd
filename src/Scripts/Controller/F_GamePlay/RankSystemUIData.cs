/*
 * A serializable pair of sprites for one rank, a head and a symbol, assigned in the Inspector.
 */
using System;
using UnityEngine;

/// <summary>
/// 段位图标（按段位颜色）
/// </summary>
[Serializable]
public class RankSystemUIData
{
    public Sprite HeadSprite;
    public Sprite SymbolSprite;
}
