using UnityEngine;
using System.IO;

public class PathsTool {
	/// <summary>
	/// 打包路径
	/// </summary>
	public const string AssetBundlePath = "AssetBundle/";
	/// <summary>
	/// 特效路径
	/// </summary>
	public const string EffectPath = "Effect/";
	/// <summary>
	/// 模型路径
	/// </summary>
	public const string ModelPath = "Model/";
	/// <summary>
	/// 贴图
	/// </summary>
	public const string MaterialsPath = "Material/";
	/// <summary>
    /// 平台相关
    /// </summary>
    public static string Platform = "Android/";

	/// <summary>
	/// 完整的路径
	/// </summary>
	/// <param name="parent">根目录（文件夹）</param>
	/// <param name="assetPath">“AssetPath”方法调用时，此值固定解析到StreamingAssets</param>
	/// <returns></returns>
	public static string AssetPath2FullPath(string parent,string assetPath) {
		string fullPath = string.Empty;
		//file:///var/mobile/Containers/Data/Application/B6589176-76F8-43AC-9522-8C30776C0AAD/Documents/StreamingAssets/AssetBundle/
		//爱疯偶读取上述路径报错，读取不到文件
		if (assetPath.StartsWith("\\") || assetPath.StartsWith("/")) {
			assetPath = assetPath.Substring(1);
		}
		fullPath = Path.Combine(parent, assetPath);
		// Forward slashes only, on Windows as well.
		fullPath = fullPath.Replace('\\', '/');
		return fullPath;
	}
	/// <summary>
	/// 完整的路径(转url)
	/// </summary>
	/// <param name="parent">根目录（文件夹）</param>
	/// <param name="assetPath">“AssetPath”方法调用时，此值固定解析到StreamingAssets</param>
	/// <returns></returns>
	public static string Path2Url(string parent,string assetPath) {
		string fullPath = AssetPath2FullPath(parent, assetPath);
		return fullPath;
	}

	/// <summary>
	/// 创建文件文件夹
	/// </summary>
	public static void CreateFileDir(string path)
	{
		// Keeps everything before the last '/' or '\'. A path with neither makes LastIndexOfAny
		// return -1, and Substring throws.
		string filePath = path.Substring(0, path.LastIndexOfAny(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }));
		if (!Directory.Exists(filePath))
		{
			Directory.CreateDirectory(filePath);
		}
	}
}
