/*
 * Holds the player's revive and slot counts in encrypted form and changes them only through the
 * Add and Use methods, which check their arguments. On each real change it notifies two listener
 * channels and passes the plain value to LocalInfoLogic.SetInt. The private setters are the only
 * place where notifying and saving happen.
 */
using System;

/*
 * 玩家主角信息
 */
public class PlayerInfo
{
    public event Action<int> OnReviveCountChangeEvent;

    /// <summary>
    /// Defaults to a no-op so the setter can call it without a null check; the event beside it is
    /// checked before it is raised.
    /// </summary>
    public Action<int> OnReviveCountChange = _ignore =>{ };

    private int reviveCount = 0;

    public int ReviveCount
    {
        get { return reviveCount.Decrypt(); }
        private set
        {
            // Compares in encrypted form, so listeners and the save run only when the value
            // actually changes.
            if (reviveCount != value.Encrypt())
            {
                reviveCount = value.Encrypt();

                //通知界面更新复活数量
                OnReviveCountChange(value);
                if (OnReviveCountChangeEvent != null)
                {
                    OnReviveCountChangeEvent(value);
                }

                SaveReviveCount(value);
            }
        }
    }

    public void SaveReviveCount(int _reviveCount)
    {
        LocalInfoLogic.m_pIns.SetInt("Own_ReviveCount", _reviveCount);
    }

    public event Action<int> OnSlotCountChangeEvent;

    public Action<int> OnSlotCountChange = _ignore => { };

    private int slotCount = 0;

    public int SlotCount 
    {
        get { return slotCount.Decrypt(); }
        private set
        {
            if (slotCount != value.Encrypt())
            {
                slotCount = value.Encrypt();

                OnSlotCountChange(value);
                if (OnSlotCountChangeEvent != null)
                {
                    OnSlotCountChangeEvent(value);
                }

                SaveSlotCount(value);

            }
        } 
    }

    public void SaveSlotCount(int _slotCount)
    {
        LocalInfoLogic.m_pIns.SetInt("Own_SlotCount", _slotCount);
    }

    /// <summary>
    /// Initial values go through the setters, so they notify and save like any later change.
    /// </summary>
    public PlayerInfo(int _reviveCount = 0, int _slotCount = 0)
    {
        ReviveCount = _reviveCount;
        SlotCount = _slotCount;
    }

    public bool AddReviveCount(int _reviveCount = 1)
    {
        if (_reviveCount <= 0)
        {
            MyDebug.LogError("Error Param!!");
            return false;
        }

        // Only a count already at int.MaxValue is refused here.
        if (ReviveCount < int.MaxValue)
        {
            ReviveCount = ReviveCount + _reviveCount;

            return true;
        }
        else
        {
            MyDebug.LogError("Revive Count Overflow!!");
            return false;
        }
    }
 
    public bool UseRevive()
    {
        if (ReviveCount > 0)
        {
            ReviveCount = ReviveCount - 1;
            return true;
        }
        else
        {
            MyDebug.LogError("Revive Count Not Enough!!");
            return false;
        }
    }

    public bool AddSlotCount(int _slotCount = 1)
    {
        // Unlike the other methods, zero is accepted here: it returns true and leaves the count
        // unchanged.
        if (_slotCount < 0)
        {
            MyDebug.LogError("Error Param!!");
            return false;
        }

        if (SlotCount < int.MaxValue)
        {
            SlotCount = SlotCount + _slotCount;

            return true;
        }
        else
        {
            MyDebug.LogError("Slot Count Overflow!!");
            return false;
        }
    }

    public bool UseSlot(int _useSlotCount = 1)
    {
        if (_useSlotCount <= 0)
        {
            MyDebug.LogError("Error Param!!");
            return false;
        }

        // For SlotCount 3, using 2 leaves 1; asking for 4 returns false and changes nothing.
        if (SlotCount >= _useSlotCount)
        {
            SlotCount = SlotCount - _useSlotCount;

            return true;
        }
        else
        {
            MyDebug.LogError("Slot Count Not Enough!!");
            return false;
        }
    }
}
