/*
 * MrRight package tip: opening plays a sound, buying goes to PayManager with no callbacks, and the
 * later button hides it.
 */
using UnityEngine;

public class MrRightPackageTip : MonoBehaviour 
{
    public void Show(bool _state)
    {
        if (_state)
        {
            SoundController.m_pIns.PlaySoundByName("LevelUp");
        }

        gameObject.SetActive(_state);
    }
    public void Invoke_BuyMrRightPackage()
    {
        PayManager.m_pIns.Invoke_BuyMrRightPackage(null, null);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    public void Invoke_NextTimes()
    {
        gameObject.SetActive(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
}
