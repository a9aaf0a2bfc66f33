/*
 * Purchase-success popup. Init stores PopPackageLogic and registers a tween-finished handler that
 * asks it to refresh the UI. ShowSuccessBuy resets all currency icons, plays the scale tween, and
 * shows the bought amount with the icon at the given index.
 */
using UnityEngine;

public class SuccessPayTip : MonoBehaviour
{
    private PopPackageLogic popPackageLogic;

    [SerializeField]
    private TweenScale successBuyTween;

    public UILabel SuccessIntroduce;
    public GameObject[] Pic_Candy;
    public GameObject[] Pic_Gold;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;
        // NGUI's EventDelegate.Set replaces earlier handlers, so calling Init again does not stack
        // refresh calls.
        EventDelegate.Set(successBuyTween.onFinished, () => { popPackageLogic.CallBack_RefreshUI(gameObject); });
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            successBuyTween.ResetToBeginning();
            successBuyTween.PlayForward();
        }
    }

    public void ShowSuccessBuy(CURRENCY_TYPE _type, int _number, int _index)
    {
        // The loop uses Pic_Candy's length for both arrays, so Pic_Gold needs at least as many
        // entries.
        for (int i = 0; i < Pic_Candy.Length; i++)
        {
            Pic_Candy[i].SetActive(false);
            Pic_Gold[i].SetActive(false);
        }

        Show(true);
        if (_type == CURRENCY_TYPE.GOLD)
        {
            ExMethod.SetText(SuccessIntroduce, "金币X" + _number);
            Pic_Gold[_index].SetActive(true);
        }
        else
        {
            // The gem amount is shown doubled while FirstBuyGem is unset and the purchase
            // succeeded; for example, 60 is shown as 120.
            if (LocalInfoLogic.m_pIns.GetInt("FirstBuyGem", 0) == 0 && PayManager.m_pIns.purchaseSuccess)
            {
                _number *= 2;
            }

            ExMethod.SetText(SuccessIntroduce, "棒棒糖X" + _number);
            Pic_Candy[_index].SetActive(true);
        }
    }

    public void Invoke_CloseSuccessBuy()
    {
        popPackageLogic.Invoke_CloseSuccessBuy();
    }
}
