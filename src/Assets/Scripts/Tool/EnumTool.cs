/*
 * Gives enum values a readable description taken from EnumDescAttribute. Each enum type's
 * attributes are read by reflection once and cached as a map from field name to description.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field)]
public class EnumDescAttribute : Attribute
{
    public EnumDescAttribute(string _desc) { Desc = _desc; }

    public string Desc { get; private set; }
}

public static class EnumTool
{
    // 缓存信息 类型 ->枚举名-> 枚举描述
    static IDictionary<Type, IDictionary<string, string>> cache = new Dictionary<Type, IDictionary<string, string>>();

    /// <summary>
    /// Looks the value up by its ToString name and passes that same name as the default for a
    /// missing key.
    /// </summary>
    public static string GetDesc(this Enum _enumType)
    {
        Type enumType = _enumType.GetType();
        // 判断该枚举类型有没有缓存
        if (!cache.ContainsKey(enumType))
        {
            cacheInfo(_enumType);
        }
        IDictionary<string, string> tmpInfoList = cache[enumType];

        return tmpInfoList.GetValueByKey(_enumType.ToString(), _enumType.ToString());
    }

    static void cacheInfo(Enum _enumType)
    {
        Type enumType = _enumType.GetType();

        Dictionary<string, string> tmpInfoList = new Dictionary<string, string>();
        // The map is registered before it is filled. Fields without the attribute are skipped, and
        // only the first matching attribute counts.
        cache.Add(enumType, tmpInfoList);

        FieldInfo[] fieldInfos = enumType.GetFields();
        foreach (FieldInfo fieldInfo in fieldInfos)
        {
            object[] info = fieldInfo.GetCustomAttributes(typeof(EnumDescAttribute), true);

            if (info.Length > 0)
            {
                EnumDescAttribute tmpAttribute = info[0] as EnumDescAttribute;
                tmpInfoList.Add(fieldInfo.Name, tmpAttribute.Desc);
            }
        }

    }
}
