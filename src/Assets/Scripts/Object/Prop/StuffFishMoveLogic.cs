using UnityEngine;

/// <summary>
/// 专门用于 道具鱼
/// </summary>
public class StuffFishMoveLogic : MonoBehaviour
{


    void Start()
    {

    }

    void Update()
    {

    }
}
