/*
 * Month package status tip: ConfigCurMonthPackage writes four counts into labels, and Show toggles
 * the tip and replays the scale tween when opening.
 */
using UnityEngine;

public class MonthPackageTodayTip : MonoBehaviour 
{
    private PopPackageLogic popPackageLogic;
	[SerializeField]
	private TweenScale monthPackageTween;

	public UILabel text_hadGetMonthPackageDays;
	public UILabel text_remainderDays;
    public UILabel text_remainderCandys;
    public UILabel text_remainderCoins;

    // 初始化
    public void Init(PopPackageLogic _popPackageLogic)
    {
        this.popPackageLogic = _popPackageLogic;
    }

    public void Show(bool _state)
	{
		// The object is activated before the tween is reset, and the tween plays only on open,
		// from its start each time.
		gameObject.SetActive(_state);
        if(_state)
        {
            monthPackageTween.ResetToBeginning();
            monthPackageTween.PlayForward();
        }
    }
	
	public void ConfigCurMonthPackage(int _hadGetMonthPackageDays,int _remainderDays ,int _remainderCandys, int _remainderCoins)
	{
		// Values are written as given; nothing is computed here.
		text_hadGetMonthPackageDays.SetText(_hadGetMonthPackageDays);
		text_remainderDays.SetText(_remainderDays);
		text_remainderCandys.SetText(_remainderCandys);
        text_remainderCoins.SetText(_remainderCoins);
    }
}
