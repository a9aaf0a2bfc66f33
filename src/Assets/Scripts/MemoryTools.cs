/*
 * Static helpers for byte, text, file and table data: little-endian int/byte conversion, IP-style
 * formatting, Deflate-compressed BinaryFormatter round trips, UTF-8 file reads and writes, small
 * string utilities, and delimited-text parsing. ReadTable splits each pipe-delimited line and
 * passes the fields to ParseData, which fills an object's properties by column position.
 * ParseDataToList returns raw comma-split rows instead. The methods share no state, so they can be
 * called in any order.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// 内存处理类
/// </summary>
public class MemoryTools : MonoBehaviour {
	//转换字符的长度，原本是2字节，被强转为1字节；
	public static ushort UShort_Scale=2;
	public static ushort Int32_Scale=4;
	public static ushort Byte_Scale=1;
	
	/// <summary>
	/// 将int类型转换为byte[]
	/// </summary>
	public static byte[] IntToByte(int i)
	{
			// Little-endian: the low byte goes first, so 0x12345678 becomes {0x78, 0x56, 0x34,
			// 0x12}.
			byte[] targets=new byte[4];

			targets[0]=(byte)(0xff & i);
			targets[1]=(byte)((0xff00 & i)>>8);
			targets[2] = (byte) ((0xff0000 & i) >> 16);
			// 0xff000000 is a uint, so this mask is computed as a long, and the shift then leaves
			// only the top byte.
			targets[3] = (byte)((0xff000000 & i) >> 24);
		
			return targets;

	}
	
	#region IntToString

	/// <summary>
	/// 解析指定编码的byte数组到String字符
	/// </summary>
	/// <param name="bytes">数组</param>
	/// <param name="index">起始位置</param>
	/// <param name="length">长度</param>
	/// <returns>解析后的字符</returns>
	public static string ToString(byte[] bytes,int index,int length)
	{
			string result=string.Empty;
		// Decodes exactly length bytes starting at index, so the range must lie inside the array.
		result = System.Text.Encoding.UTF8.GetString(bytes, index, length);
		return result;
	}
	
	#endregion

	/// <summary>
	/// 将Byte数组转换为int
	/// </summary>
	public static int BytesToInt(byte[] bytes)
	{
		// Inverse of IntToByte: bytes[0] is the lowest byte. Only the first four bytes are read,
		// so the array needs at least four.
		int i = 0;
		int b0 = bytes[0] & 0xFF;
		int b1 = bytes[1] & 0xFF;
		int b2 = ((int)bytes[2]) & 0xFF;
		int b3 = bytes[3] & 0xFF;
		b1 <<= 8;//字节1左移8位
		b2 <<= 16;//字节2左移16位
		b3 <<= 24;//字节3左移24位
		i = b0 | b1 | b2 | b3;//或运算
		return i;
	}

	/// <summary>
	/// 将Byte数组转换结构体
	/// </summary>
	/// <param name="bytes"></param>
	/// <param name="strcutType"></param>
	/// <returns></returns>
	public static object BytesToStruct(byte[] bytes, System.Type strcutType)
	{
		return null;
	}

	/// <summary>
	/// int二进制转换成字符串ip
	/// </summary>
	/// <param name="a">int类型二进制ip地址</param>
	/// <returns>string转换</returns>
	public static string IntToString(int a)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		int b = a & 0xff;
		sb.Append(b + ".");
		b = (a >> 8) & 0xff;
		sb.Append(b + ".");
		b = (a >> 16) & 0xff;
		sb.Append(b + ".");
		b = (a >> 24) & 0xff;
		sb.Append(b);
		return sb.ToString();
	}

	/// <summary>
	/// 复制指定内容到剪贴板
	/// </summary>
	/// <param name="str"></param>
	public static void CopyText(string str)
	{
		// Unity's TextEditor copies its content to the system clipboard, so the text must be set
		// before Copy is called.
		TextEditor m_Editor = new TextEditor();
		m_Editor.content = new GUIContent(str);
		m_Editor.OnFocus();
		m_Editor.Copy();
	}

	/// <summary>
	/// 将Byte数组转换为结构
	/// </summary>
	public static object BytesToObject(byte[] bytes)
	{
		if (bytes == null) return null;

		// Input must be BinaryFormatter output compressed with Deflate, which is the format
		// ObjectToBytes produces.
		MemoryStream ms = new MemoryStream(bytes);
		ms.Seek(0, SeekOrigin.Begin);
		System.IO.Compression.DeflateStream dStream = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Decompress, true);
		object obj = null;
		BinaryFormatter sterilizer = new BinaryFormatter();
		obj = sterilizer.Deserialize(dStream);
		return obj;
	}

	/// <summary>
	/// 将一个object对象序列化，返回一个byte[]
	/// </summary>
	public static byte[] ObjectToBytes(object obj)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			System.Runtime.Serialization.IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.
				BinaryFormatter();
			// The Deflate stream must be disposed before the buffer is read, because disposing it
			// writes the final compressed block into ms.
			using (System.IO.Compression.DeflateStream dStream = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Compress, true))
			{
				bf.Serialize(dStream, obj);
			}
			return ms.GetBuffer();

		}
	}

	/// <summary>
	/// 读取文件数据
	/// </summary>
	public static string ReadFile(string path)
	{
		string str = string.Empty;
		StreamReader streamReader = new StreamReader(path, System.Text.Encoding.UTF8);
		streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
		str = string.Empty;
		string line = streamReader.ReadLine();
		while (line != null)
		{
			// Every line gets "\n", so CRLF files come back with LF endings, a non-empty file
			// always ends in "\n", and an empty file gives "".
			str = str + line + "\n";
			line = streamReader.ReadLine();
		}
		streamReader.Dispose();
		streamReader.Close();
		return str;
	}

	/// <summary>
	/// 将用户数据数据写入文件路径path
	/// </summary>
	public static void WriteFile(string path, string str)
	{
		if (!File.Exists(path))
		{
			// A new file gets its directory from PathsTool.CreateFileDir before it is created. An
			// existing file is overwritten, because the append flag is false.
			PathsTool.CreateFileDir(path);
			StreamWriter sw = File.CreateText(path);
			sw.Write(str);
			sw.Close();
		}
		else
		{
			StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.UTF8);
			sw.Write(str);
			sw.Flush();
			sw.Close();
		}
	}
	/// <summary>
	/// 变换文件
	/// </summary>
	/// <param name="path"></param>
	public static void ChangeFile(string path)
	{
	}

	//判断字符是否为小写
	public static bool IsXiaoXie(char c)
	{
		if (char.IsLower(c))//判断是否是为小写
		{
			return true;
		}
		return false;

	}
	/// <summary>
	/// 获取Str1中Str2出现的次数
	/// </summary>
	public static int GetAppearTimes(string str1, string str2)
	{
		int i = 0;
		while (str1.IndexOf(str2) >= 0)
		{
			// Searching restarts after each match, so matches never overlap: "aaaa" searched for
			// "aa" gives 2.
			str1 = str1.Substring(str1.IndexOf(str2) + str2.Length);
			i = i + 1;
		}
		return i;
	}

	//首字母大写
	public static string FirstToUpper(string str)
	{
		string newStr = str;
		string aa = str;
		// Only ASCII a–z is changed: 'a' - 32 is 'A', so "abc" becomes "Abc". Other first
		// characters are returned unchanged. str must be non-empty.
		if (str[0] >= 'a' && str[0] <= 'z')
		{
			aa = ((char)(str[0] - 32)).ToString();
			str = str.Remove(0, 1);
			newStr = str.Insert(0, aa);
		}

		return newStr;
	}

	/// <summary>
	/// 读取表数据
	/// </summary>
	/// <typeparam name="T">表类型</typeparam>
	/// <param name="content">读取内容</param>
	/// <returns></returns>
	public static List<T> ReadTable<T>(string content) where T : new()
	{
		List<T> list = new List<T>();
		using (StringReader reader = new StringReader(content))
		{
			string line = reader.ReadLine();
			while (line != null)
			{
				if (string.IsNullOrEmpty(line) == true)
				{
					line = reader.ReadLine();
					continue;
				}

				// Reference types get a new instance and value types start as default. Either way
				// the item is boxed, so ParseData sets properties on that box and the unboxed copy
				// keeps the changes.
				T item = default(T) == null ? new T() : default(T);
				string[] parts = line.Split(new string[] { "|" }, System.StringSplitOptions.None);

				object boxed = item;
				ParseData(boxed, parts);
				item = (T)boxed;

				list.Add(item);

				line = reader.ReadLine();
			}
		}

		return list;
	}

	/// <summary>
	/// 数据初始化
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="item"></param>
	/// <param name="values"></param>
	public static void ParseData<T>(T item, string[] values)
	{
		PropertyInfo[] parts = item.GetType().GetProperties();
		if (parts != null && parts.Length > 0)
		{
			for (int i = 0; i < parts.Length; i++)
			{
				PropertyInfo info = parts[i];
				// Columns map to properties by their index in the GetProperties order. Properties
				// with no column keep their defaults, and properties that are not string, int or
				// float still use up a column.
				if (i >= values.Length) break;

				if (info.PropertyType == typeof(string))
				{
					info.SetValue(item, values[i], null);
				}
				if (info.PropertyType == typeof(int))
				{
					info.SetValue(item, ConvertUtils.ToInt32(values[i]), null);
				}
				if (info.PropertyType == typeof(float))
				{
					info.SetValue(item, ConvertUtils.ToSingle(values[i]), null);
				}
			}
		}
	}
	/// <summary>
	/// 数据初始化 重载方法
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="item"></param>
	/// <param name="values"></param>
	public static void ParseData<T>(T item, List<string> values)
	{
		// Same mapping as the array overload, for field lists such as the rows from
		// ParseDataToList.
		PropertyInfo[] parts = item.GetType().GetProperties();
		if (parts != null && parts.Length > 0)
		{
			for (int i = 0; i < parts.Length; i++)
			{
				PropertyInfo info = parts[i];
				if (i >= values.Count) break;

				if (info.PropertyType == typeof(string))
				{
					info.SetValue(item, values[i], null);
				}
				if (info.PropertyType == typeof(int))
				{
					info.SetValue(item, ConvertUtils.ToInt32(values[i]), null);
				}
				if (info.PropertyType == typeof(float))
				{
					info.SetValue(item, ConvertUtils.ToSingle(values[i]), null);
				}
			}
		}
	}

    public static List<List<string>> ParseDataToList(string str, int startIndex)
    {
        // Removing "\r" lets CRLF text split cleanly on "\n".
        str = str.Replace("\r", string.Empty);
        List<List<string>> listReturn = new List<List<string>>();
        string[] strArr = str.Split('\n');
        for (int i = 0; i < strArr.Length; i++)
        {
            // Lines before startIndex are skipped, so startIndex 2 drops the first two lines.
            if (i > startIndex - 1)
            {
                string[] strRow = strArr[i].Split(',');
                List<string> list = new List<string>(strRow);
                // The first column of each row is dropped. For "a,b\n", the row "a,b" gives ["b"]
                // and the empty line after the newline gives an empty list.
                list.RemoveAt(0);
                listReturn.Add(list);
            }
        }
        return listReturn;
    }
}
