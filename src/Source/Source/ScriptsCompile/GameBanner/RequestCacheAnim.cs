/*
 * Turns the request-waiting animation on or off, and optionally the mask behind it.
 */
using UnityEngine;

public class RequestCacheAnim : MonoBehaviour 
{
    [SerializeField] GameObject requestCacheMask;

    public void ShowRequestCacheAnim(bool _state, bool _needMask = false)
    {
        gameObject.SetActive(_state);
        // The mask state is applied even when the animation is being hidden, and it defaults to
        // off.
        requestCacheMask.SetActive(_needMask);
    }
}
