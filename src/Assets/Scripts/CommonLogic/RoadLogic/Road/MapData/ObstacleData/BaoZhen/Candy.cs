using UnityEngine;

/// <summary>
/// 糖果堆
/// </summary>
public class Candy : BaoZhen
{
   
}
