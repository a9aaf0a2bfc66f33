/*
 * Goddess package tip: opening it plays a sound, buying hands off to PayManager with no result
 * callbacks, and the later button just hides it.
 */
using UnityEngine;

public class GoddesPackageTip : MonoBehaviour
{
    // 显示设置
    public void Show(bool _state)
    {
        if (_state)
        {
            SoundController.m_pIns.PlaySoundByName("LevelUp");
        }

        gameObject.SetActive(_state);
    }

    // 购买女神钻石
    public void Invoke_BuyGoddesPackage()
    {
        // With both callbacks null, this tip does not react to the purchase result and stays open.
        PayManager.m_pIns.Invoke_BuyGoddesPackage(null, null);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    // 下次再说
    public void Invoke_NextTimes()
    {
        gameObject.SetActive(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }
}
