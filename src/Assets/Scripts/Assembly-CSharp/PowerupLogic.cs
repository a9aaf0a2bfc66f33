/*
 * Keeps one shared count of upgradeable items, set up through a private constructor, and raises
 * OnCouldUpgradeNumChangeEvent with the new value on each assignment made once a handler is
 * attached.
 */
using UnityEngine;


/// <summary>
/// 道具系统 游戏外道具升级加载 保证道具的唯一性 当玩家从道具界面返回的时候才调用
/// </summary>
public class PowerupLogic
{
    #region Giant Pattern Init
    private PowerupLogic()
    {
        CouldUpgradeItemNumbers = 0;
    }
    #endregion

    public event System.Action<int> OnCouldUpgradeNumChangeEvent;

    private int couldUpgradeItemNumbers;

    public int CouldUpgradeItemNumbers
    {
        get
        {
            return couldUpgradeItemNumbers;
        }
        set
        {
            // Listeners are notified even when the value does not change, so resetting to zero
            // always reaches them.
            this.couldUpgradeItemNumbers = value;

            if (null != this.OnCouldUpgradeNumChangeEvent)
            {
                this.OnCouldUpgradeNumChangeEvent(this.couldUpgradeItemNumbers);
            }
        }
    }

}
