using UnityEngine;

/// <summary>
/// 百度小熊
/// </summary>
public class BaiduPear : BaoZhen
{
    

}
