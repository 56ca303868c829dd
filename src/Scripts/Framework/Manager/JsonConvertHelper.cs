using Newtonsoft.Json;

/// <summary>
/// JSON 反序列化
/// </summary>
public static class JsonConvertHelper
{
    /// <summary>
    /// 把 JSON 字符串转换为 T（交给 Newtonsoft.Json）
    /// </summary>
    public static T Convert<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }
}
