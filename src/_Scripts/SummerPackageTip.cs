/*
 * Summer package popup. Opening it plays a sound and starts SummerTimeLimit's package countdown,
 * which can update the remaining-count label through UpdatePackageNumber. Its buy and wait buttons
 * both close the popup first.
 */
using UnityEngine;

public class SummerPackageTip : MonoBehaviour
{
    /// <summary>
    ///     剩余数量
    /// </summary>
    [SerializeField]
    private UILabel lastNumber;

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            SoundController.m_pIns.PlaySoundByName("LevelUp");
            SummerTimeLimit.m_pIns.SetPackageNumCountDown();
        }
    }

    /// <summary>
    ///     点击购买
    /// </summary>
    public void Invoke_BuySummerPackage()
    {
        gameObject.SetActive(false);
        // The popup is hidden before PayManager takes over the purchase.
        PayManager.m_pIns.Invoke_BuySummerPackage();
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    ///     点击再等等看
    /// </summary>
    public void Invoke_NextTimes()
    {
        gameObject.SetActive(false);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void UpdatePackageNumber(string _numStr)
    {
        ExMethod.SetText(lastNumber, _numStr);
    }
}
