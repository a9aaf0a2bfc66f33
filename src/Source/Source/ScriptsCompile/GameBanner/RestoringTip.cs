/*
 * Turns the restore-in-progress indicator on or off.
 */
using UnityEngine;

public class RestoringTip : MonoBehaviour
{
    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
    }
}
