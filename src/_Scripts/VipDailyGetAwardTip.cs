/*
 * Daily VIP reward popup that writes the given level into every reward label before showing
 * itself. Closing notifies the PopPackageLogic stored by Init, so Init must run first.
 */
using UnityEngine;

public class VipDailyGetAwardTip : MonoBehaviour
{
    private PopPackageLogic popPackageLogic;

    public UILabel[] DailyGetAwardNums_Text;

    public void Init(PopPackageLogic _popPackageLogic)
    {
        popPackageLogic = _popPackageLogic;
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
    }

    public void Invoke_CloseDailyGetAwardPanel()
    {
        popPackageLogic.Invoke_CloseDailyGetAwardPanel();
        gameObject.SetActive(false);
    }

    public void ShowVipAward(int _level)
    {
        for (int i = 0; i < DailyGetAwardNums_Text.Length; i++)
        {
            ExMethod.SetText(DailyGetAwardNums_Text[i], _level);
        }

        gameObject.SetActive(true);
    }
}
