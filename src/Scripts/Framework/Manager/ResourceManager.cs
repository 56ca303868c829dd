/*
 * Loads two config tables from JSON TextAssets in Resources the first time each property is read,
 * and caches them in the singleton. Load reads the asset's text and hands it to JsonConvertHelper,
 * so a missing or malformed asset fails on the first read of the property rather than at startup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置数据：关卡布局和特效合成配置（Resources/Config/ 下的 json）
/// </summary>
public class ResourceManager
{
    private static ResourceManager m_Instance;
    public static ResourceManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ResourceManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<int, List<LevelData>> m_AllLevelDatas;
    private Dictionary<int, ComposeData> m_ComposeDatas;

    /// <summary>
    /// 颜色数 -> 关卡布局
    /// </summary>
    public Dictionary<int, List<LevelData>> AllLevelDatas
    {
        get
        {
            if (m_AllLevelDatas == null)
            {
                // The JSON object's property names become the int keys, converted by
                // Newtonsoft.Json.
                m_AllLevelDatas = Load<Dictionary<int, List<LevelData>>>("Config/LevelDatas");
            }
            return m_AllLevelDatas;
        }
    }

    /// <summary>
    /// (int)ENBlockerType -> 合成配置
    /// </summary>
    public Dictionary<int, ComposeData> ComposeDatas
    {
        get
        {
            if (m_ComposeDatas == null)
            {
                m_ComposeDatas = Load<Dictionary<int, ComposeData>>("Config/ComposeDatas");
            }
            return m_ComposeDatas;
        }
    }

    private T Load<T>(string path)
    {
        return JsonConvertHelper.Convert<T>(Resources.Load<TextAsset>(path).text);
    }
}
