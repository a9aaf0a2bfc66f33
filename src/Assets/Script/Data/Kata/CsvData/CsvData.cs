/*
 * Builds one T per data row of a CSV text. The header line picks the properties of T marked with
 * CsvColumn, and each cell is converted to its property's type. A cell that fails conversion
 * throws, which ends the whole parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

[AttributeUsage(AttributeTargets.Property)]
public class CsvColumnAttribute : Attribute
{
}

public class CsvData<T> where T : new()
{
    public IList<T> Objects { get; private set; }

    public CsvData(string _text, string _keyField, string _path)
    {
        Objects = new List<T>();
        // Removing '\r' lets Windows line ends parse; because lines are split first, a quoted cell
        // cannot span lines.
        string[] lines = _text.Replace("\r", string.Empty).Split('\n');
        IList<string> header = splitLine(lines[0]);
        PropertyInfo[] columns = new PropertyInfo[header.Count];
        int keyIndex = -1;
        for (int i = 0; i < header.Count; i++)
        {
            PropertyInfo pro = typeof(T).GetProperty(header[i].Trim());
            if (pro != null && pro.IsDefined(typeof(CsvColumnAttribute), true)) columns[i] = pro;
            // The key column is matched by header name, whether or not it maps to a property.
            if (header[i].Trim() == _keyField) keyIndex = i;
        }
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0) continue;
            IList<string> values = splitLine(lines[i]);
            // When there is a key column, rows too short to reach it, or with an empty key, are
            // skipped.
            if (keyIndex >= 0 && (keyIndex >= values.Count || values[keyIndex].Length == 0)) continue;
            T row = new T();
            for (int j = 0; j < columns.Length && j < values.Count; j++)
            {
                // Empty cells and unmapped columns leave the property at its default from new T().
                if (columns[j] == null || values[j].Length == 0) continue;
                Type type = columns[j].PropertyType;
                object value = type == typeof(string) ? values[j] : type.IsEnum ? Enum.Parse(type, values[j])
                    : Convert.ChangeType(values[j], type, CultureInfo.InvariantCulture);
                columns[j].SetValue(row, value, null);
            }
            Objects.Add(row);
        }
    }

    /// <summary>
    /// Quotes toggle a flag and are dropped: a,"b,c",d gives a | b,c | d. A trailing comma adds an
    /// empty cell.
    /// </summary>
    static IList<string> splitLine(string _line)
    {
        IList<string> ret = new List<string>();
        StringBuilder sb = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < _line.Length; i++)
        {
            char c = _line[i];
            if (c == '"') quoted = !quoted;
            else if (c == ',' && !quoted) { ret.Add(sb.ToString()); sb.Length = 0; }
            else sb.Append(c);
        }
        ret.Add(sb.ToString());
        return ret;
    }
}
