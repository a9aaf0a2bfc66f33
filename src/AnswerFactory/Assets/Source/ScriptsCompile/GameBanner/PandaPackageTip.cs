/*
 * Package offer popup. Init supplies the PopPackageLogic that handles the close click, while the
 * buy click goes straight to the PayManager singleton. SetContent fills the count label and a
 * price label. Init must run before ClosePandaPackage can work, because the logic reference is
 * only assigned there.
 */
using UnityEngine;

public class PandaPackageTip : MonoBehaviour
{
    PopPackageLogic popPackageLogic;

    [SerializeField] TweenScale pandaPackageTween;

    public UILabel Text_UnlockDesc;
    public UILabel Text_Money;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
        if (_state)
        {
            // Rewinding first makes the scale tween replay from its start on every show, not only
            // the first time.
            pandaPackageTween.ResetToBeginning();
            pandaPackageTween.PlayForward();
        }
    }

    public void SetContent(int _needNum, int _count)
    {
        Text_UnlockDesc.SetText(_count);

        // The price text is picked by needNum tier: up to 10, 11 to 50, 51 to 150, and anything
        // above. For example, a needNum of 60 fails the first two tests and lands in the third
        // branch.
        if (_needNum <= 10)
            Text_Money.SetText("只需2元");
        else if (_needNum > 10 && _needNum <= 50)
            Text_Money.SetText("只需8元");
        else if (_needNum > 50 && _needNum <= 150)
            Text_Money.SetText("只需20元");
        else
            Text_Money.SetText("只需29元");
    }

    #region 点击相关函数
    public void Invoke_BuyPandaPackage()
    {
        PayManager.m_pIns.Invoke_BuyPandaPackage();
    }

    public void ClosePandaPackage()
    {
        popPackageLogic.ClosePandaPackage();
    }
    #endregion
}
