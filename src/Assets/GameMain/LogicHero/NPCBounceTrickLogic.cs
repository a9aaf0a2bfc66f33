/*
 * Drives a bounce trick for an NPC runner, a jump whose end is timed. StartBounce calls
 * RestoreSpeed on the controller's accelerate logic. Only when the NPC is not dashing does it save
 * and replace RunSpeed and lock the speed manager. It then sets a duration of twice
 * CurCtrl.GetTimeLength for the jump height and triggers ActiveJump. Update counts that duration
 * on unpaused frames and calls StopBounce, which sets the character back to Running and restores
 * the saved speed only if the start had changed it.
 */
using UnityEngine;

public class NPCBounceTrickLogic : MonoBehaviour {

    public PKControl CurCtrl;

    public bool InDashWhenStart = true;

    public float SpeedBack { get; private set; }

    public bool BInBounceState ;

    /// <summary>
    /// Total bounce time in seconds; zero means no timed bounce is running, and Update then counts
    /// nothing.
    /// </summary>
    private float BounceTimeLength;

    private float timer;
	
	public void RestoreSpeed()
	{
        if (BInBounceState)
        {
            StopBounce();
        }
	}
	
	public void StartBounce(float _zSpeed, float _yHeight,float _speedFactor)
	{
	    // When a bounce interrupts another bounce that changed the speed, the old speed is put
	    // back before it is saved again.
	    if (BInBounceState)
        {
            if (!InDashWhenStart)
            {
                CurCtrl.RunSpeed = SpeedBack;
                CurCtrl.CurSpeedManager.UnLockSpeed();
                CurCtrl.CurCharacterState = CharacterState.Running;
            }
        }
        
        CurCtrl.CurAccLogic.RestoreSpeed();

	    if (CurCtrl.BeInDash)
	    {
            InDashWhenStart = true;
	    }
        else
        {
            InDashWhenStart = false;
            SpeedBack = CurCtrl.RunSpeed;
            CurCtrl.RunSpeed = _zSpeed;
            CurCtrl.CurSpeedManager.LockSpeed(_speedFactor);
        }
        // Twice the time from GetTimeLength for the height, e.g. a value of 0.4 gives a bounce of
        // 0.8 seconds.
        BounceTimeLength = CurCtrl.GetTimeLength(_yHeight) * 2;
		
		CurCtrl.ActiveJump();

	    timer = 0;
	    BInBounceState = true;
	    CurCtrl.BInBounceState = true;
	}
	
	public void StartBounce(BounceTrick _bounceTrick)
	{
        StartBounce(_bounceTrick.ZSpeed,_bounceTrick.YHeight,_bounceTrick.SpeedFactor);
        SoundController.m_pIns.PlaySoundByName("Eatfruit");
	}
		
	public void StopBounce()
	{
	    if (!InDashWhenStart)
	    {
            CurCtrl.RunSpeed = SpeedBack;
	    }
        InDashWhenStart = true;
        CurCtrl.CurSpeedManager.UnLockSpeed();
        CurCtrl.CurCharacterState = CharacterState.Running;
        BInBounceState = false;
	    CurCtrl.BInBounceState = false;
	}

    void Update()
    {
        if (GameUIController.m_pIns.m_PauseGame)
        {
            return;
        }
        checkEndThisBounce();
    }

    void checkEndThisBounce()
    {
        if (BounceTimeLength > 0)
        {
            // The timer only advances in the else branch, so the stop happens on the first frame
            // after the time is exceeded.
            if (timer > BounceTimeLength)
            {
                StopBounce();
                timer = 0;
                BounceTimeLength = 0;
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
    }
    
    
    /// <summary>
    /// Setting InDashWhenStart first makes StopBounce skip restoring RunSpeed, while it still
    /// unlocks the speed manager and sets Running even if no bounce is active.
    /// </summary>
    public void Reset()
    {
        InDashWhenStart = true;
        StopBounce();
        BInBounceState = false;
        SpeedBack = 0;
        BounceTimeLength = 0;
        timer = 0;
    }
}
