/*
 * Confirmation popup for a full box: OK hides the popup and runs the action given to Show, while
 * NO only hides it.
 */
using System;
using UnityEngine;

public class FullBoxTip : MonoBehaviour {
    private Action yesCallBack;

    public void Show (Action _callback) {
        yesCallBack = _callback;
        gameObject.SetActive(true);
    }

    public void Invoke_OK () {
        gameObject.SetActive(false);
        // A null action means OK only closes the popup.
        if (yesCallBack != null) {
            yesCallBack();
        }
    }

    public void Invoke_NO () {
        gameObject.SetActive(false);
    }
}
