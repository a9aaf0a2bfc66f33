using UnityEngine;

/// <summary>
/// HelloKitty
/// </summary>
public class HelloKitty : BaoZhen
{
  
}
