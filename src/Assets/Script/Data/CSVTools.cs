/*
 * Turns rows of a comma-separated text resource into objects by writing each cell into a public
 * property chosen by position. LoadAndAnalyse reads the resource, drops the first three lines,
 * splits every other non-empty line on commas and passes the cells to ParseData. ParseData walks
 * the item's properties in the order GetProperties returns them and converts cell i for property
 * i. Only string, int, bool, float and enum properties are converted; cells past the last property
 * are ignored, and properties past the last cell keep their values.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System;


public class CSVTools
{

    /// <summary>
    /// 分析CSV文件格式的内容
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="item"></param>
    /// <param name="values"></param>
    public static void ParseData<T>(T item, IList<string> values)
    {
        // Property i receives cell i, and the loop stops at whichever runs out first, the
        // properties or the cells.
        PropertyInfo[] properties = item.GetType().GetProperties();

        if (properties != null && properties.Length > 0)
        {
            for(int i = 0; i < properties.Length; i++)
            {
                PropertyInfo pro = properties[i];
                if(i >= values.Count)
                {
                    break;
                }

                // This overload skips an empty cell, so the property keeps whatever value it
                // already had instead of getting a null, zero or false default.
                if (string.IsNullOrEmpty(values[i]))
                {
                    continue;
                }

                if (pro.PropertyType == typeof(string))
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i])?null:values[i],null);
                }
                else if (pro.PropertyType == typeof(int))
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i])?0:values[i].ToInt32(), null);
                }
                else if (pro.PropertyType == typeof(bool))
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i]) ? false : values[i].ToBool(), null);
                }
                else if (pro.PropertyType == typeof(float))
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i])?0f:values[i].ToSingle(), null);
                }
                else if (pro.PropertyType.IsEnum)
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i])?0 : Enum.Parse(pro.PropertyType, values[i]), null);
                }
                else
                {
                    Debug.LogError(pro.PropertyType.IsEnum);
                }
            }
        }
    }

    /// <summary>
    /// Same position-based mapping as the list overload, except an empty cell is not skipped: it
    /// sets a string to null, an int to 0, a bool to false and a float to 0.
    /// </summary>
    public static void ParseData<T>(T item, string[] values)
    {

        PropertyInfo[] properties = item.GetType().GetProperties();

        if (properties != null && properties.Length > 0)
        {
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo pro = properties[i];
                if (i >= values.Length)
                {
                    break;
                }

                if (pro.PropertyType == typeof(string))
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i]) ? null : values[i], null);
                }
                else if (pro.PropertyType == typeof(int))
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i]) ? 0 : values[i].ToInt32(), null);
                }
                else if (pro.PropertyType == typeof(bool))
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i]) ? false : values[i].ToBool(), null);
                }
                else if (pro.PropertyType == typeof(float))
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i]) ? 0f : values[i].ToSingle(), null);
                }
                else if (pro.PropertyType.IsEnum)
                {
                    pro.SetValue(item, string.IsNullOrEmpty(values[i]) ? 0 : Enum.Parse(pro.PropertyType, values[i]), null);
                }
                else
                {
                    // Any other property type is left unset, and only its type is logged.
                    Debug.LogError(pro.PropertyType);
                }
            }
        }
    }

    /// <summary>
    /// 加载特定的CSV文件，并进行分析
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_fileName"></param>
    /// <returns></returns>
    public static IList<T> LoadAndAnalyse<T>(string _fileName)
        where T:new()
    {
        // Resources.Load returns null when no text asset has this name, and reading text on the
        // next line then throws.
        TextAsset csvFile = Resources.Load<TextAsset>(_fileName);

        string fileText = csvFile.text;

        string[] allLines = fileText.Split('\n');

        // The text has already been copied into fileText, so the asset can be unloaded before
        // parsing starts.
        Resources.UnloadAsset(csvFile);

        // Fewer than three lines is rejected. With exactly three lines the loop below never runs,
        // and the list comes back empty.
        if (allLines.Length < 3)
        {
            throw new Exception("CSV Format Error!!");
        }

        IList<T> list = new List<T>();

        // Rows start at index 3, so the first three lines act as headers; a file with 5 lines
        // yields at most 2 items.
        for (int i = 3; i < allLines.Length; i++)
        {
            if (allLines[i].Equals(string.Empty))
            {
                continue;
            }
            
            // For a reference type default(T) is null, so a fresh instance is made with new T(); a
            // value type starts from its zero value.
            T item = default(T) == null ? new T() : default(T);

            // The split is a plain comma split with no quoting, so a cell cannot itself contain a
            // comma.
            ParseData(item, allLines[i].Split(','));

            list.Add(item);
        }

        return list;
    }

}
