/*
 * Info popup whose Show and Invoke_Close only toggle its own GameObject.
 */
using UnityEngine;

public class SuitInfoTip : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Invoke_Close()
    {
        gameObject.SetActive(false);
    }
}
