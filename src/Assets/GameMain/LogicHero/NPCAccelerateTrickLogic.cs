/*
 * Applies a temporary forward speed change to an NPC runner that lasts for a distance, not a time.
 * StartAccelerate saves the controller's RunSpeed into SpeedBack and swaps in the trick speed.
 * When the NPC is not dashing, it also locks the speed manager with the given factor. It records
 * the NPC's run length at that moment. On each unpaused frame, Update compares the current length
 * with that start length plus ZDistance and calls StopAccelerate, which restores SpeedBack and
 * unlocks the speed. Each start first calls RestoreSpeed on the controller's bounce logic.
 */
using UnityEngine;
public class NPCAccelerateTrickLogic : MonoBehaviour {

    public PKControl CurCtrl;

    public bool InDashWhenStart = true;

    public float SpeedBack { get; private set; }

    public bool BInAccelerateState ;

    public float DisWhenAccelerate;

    public float ZDistance;
	
	public void RestoreSpeed()
	{
        if (BInAccelerateState)
        {
            StopAccelerate();
        }
	}
	
	public void StartAccelerate(float _zSpeed, float _zDistance,float _speedFactor)
	{
        
        // If a trick is already running, the speed saved by the earlier start is put back first,
        // so SpeedBack below captures the base speed rather than the previous trick speed.
        if (BInAccelerateState)
        {
            CurCtrl.RunSpeed = SpeedBack;
            CurCtrl.CurSpeedManager.UnLockSpeed();
        }

        CurCtrl.CurBounceLogic.RestoreSpeed();
		
        ZDistance = _zDistance;

        // Both branches swap the speed the same way; only a start outside a dash locks the speed
        // manager with _speedFactor.
        if (CurCtrl.BeInDash)
        {
            InDashWhenStart = true;
            SpeedBack = CurCtrl.RunSpeed;
            CurCtrl.RunSpeed = _zSpeed;
        }
        else
        {
            InDashWhenStart = false;
            SpeedBack = CurCtrl.RunSpeed;
            CurCtrl.RunSpeed = _zSpeed;
            CurCtrl.CurSpeedManager.LockSpeed(_speedFactor);
        }

	    BInAccelerateState = true;
	    CurCtrl.BInAccelerateState = true;
	    // Start point for the distance check: with a length of 120 and ZDistance 30,
	    // checkEndThisAccelerate stops the trick once the length reaches 150.
	    DisWhenAccelerate = PKLogic.m_pIns.CurNPCMap[CurCtrl.CurNPCType].CurStatisticsInfo.Length;
	}
	
	public void StartAccelerate(AccelerateTrick _accelerateTrick)
	{
        StartAccelerate(_accelerateTrick.ZSpeed,_accelerateTrick.ZDistance,_accelerateTrick.SpeedFactor);
	}
		
	public void StartDecelerate(DecelerateTrick _decelerateTrick)
	{
        // A decelerate trick reuses the accelerate path; only the values it carries differ.
        StartAccelerate(_decelerateTrick.ZSpeed,_decelerateTrick.ZDistance,_decelerateTrick.SpeedFactor);
	}
	
	public void StopAccelerate()
	{
        // Unlike the bounce logic, the saved speed is restored whether or not the trick started
        // during a dash.
        CurCtrl.RunSpeed = SpeedBack;
        InDashWhenStart = true;
        CurCtrl.CurSpeedManager.UnLockSpeed();
        BInAccelerateState = false;
	    CurCtrl.BInAccelerateState = false;
	}

    void Update()
    {
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }
        checkEndThisAccelerate();
    }
    
    void checkEndThisAccelerate()
    {
        if (BInAccelerateState && ( DisWhenAccelerate + ZDistance <= PKLogic.m_pIns.CurNPCMap[CurCtrl.CurNPCType].CurStatisticsInfo.Length)) {
            StopAccelerate();
        }
    }

    
    /// <summary>
    /// Clears state without touching RunSpeed, and zeroes SpeedBack and the start length.
    /// </summary>
    public void Reset()
    {
        InDashWhenStart = true;
        CurCtrl.CurSpeedManager.UnLockSpeed();
        BInAccelerateState = false;
        CurCtrl.BInAccelerateState = false; 
        SpeedBack = 0;
        DisWhenAccelerate = 0;
    }
}
