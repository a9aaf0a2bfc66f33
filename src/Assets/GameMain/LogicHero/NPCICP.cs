/*
 * Defines the item effects an NPC runner can pick up; each is built from one effect value and
 * started with BeginItem on a PKControl. Timed items (magnet, jump, dash, shield, titan drug,
 * lightning) add Time.deltaTime in Update against a duration. When the controller's skill is
 * MoreTime4Item, that skill may replace the duration at start. Heal, coin and gem act once in
 * BeginItem. Shield and titan also end as soon as the controller's flag is cleared elsewhere.
 * Dash, shield and titan expose AddCondition to extend a running effect and IsFinish for the
 * manager that owns them.
 */
using UnityEngine;
using GameLogicNew.ItemLogic;
public class NPCICPItemBase : ItemBase {

    protected PKControl pkControl;

    public NPCICPItemBase( int _type, float _effectValue ) : base(_type,_effectValue){}

    /// <summary>
    /// Stores the controller that every override uses right after calling this.
    /// </summary>
    public virtual void BeginItem(PKControl _pk){
        base.BeginItem();
        pkControl = _pk;
    }
}

/// <summary>
/// Shared timer for effects that call EndItem once their duration passes.
/// </summary>
public class NPCICPBase : NPCICPItemBase
{
    /// <summary>
    /// Effect duration in seconds, taken from the effect value.
    /// </summary>
    protected float m_fLastTime;
    protected float m_timer;
    protected bool m_bEnd;

    public NPCICPBase(int _type, float _effectValue)
        : base(_type, _effectValue)
    {
        m_fLastTime = _effectValue;
        m_bEnd = false;

        m_timer = 0;
    }

    public override void BeginItem(PKControl _pk)
    {
        base.BeginItem(_pk);

        // With the MoreTime4Item skill, the duration is passed through the skill and replaced by
        // its result.
        if (pkControl.CurSkill.CurSkillType.Equals(SkillType.MoreTime4Item))
        {
            m_fLastTime = (pkControl.CurSkill as NPCSkillMoreTime4Item).UseMoreTime4ItemSkill(m_fLastTime);
        }
    }

    public override void EndItem()
    {
        m_timer = 0;
        m_bEnd = true;
    }

    /// <summary>
    /// Once ended, later frames do nothing, so EndItem fires once when the timer first exceeds the
    /// duration.
    /// </summary>
    public override void Update()
    {
        if (m_bEnd)
        {
            return;
        }

        m_timer += Time.deltaTime;

        if (m_timer > m_fLastTime)
        {
            EndItem();
        }

    }
}

public class NPCICPMagnet : NPCICPBase
{

    public NPCICPMagnet(float _effectValue)
        : base(ItemType.ICPMagnet, _effectValue)
    {
        m_fLastTime = _effectValue;
        m_bEnd = false;

        m_timer = 0;
    }

    public override void BeginItem(PKControl _pk)
    {
        base.BeginItem(_pk);

        pkControl.SetEnableSorbCoin(true);
    }

    public override void EndItem()
    {
        base.EndItem();

        pkControl.SetEnableSorbCoin(false);
    }

}

public class NPCICPJump : NPCICPBase
{

    public NPCICPJump(float _effectValue)
        : base(ItemType.ICPJump, _effectValue)
    {
        m_fLastTime = _effectValue;
        m_bEnd = false;

        m_timer = 0;
    }

    public override void BeginItem(PKControl _pk)
    {
        base.BeginItem(_pk);

        // Activates the jump item with a fixed value of 3.8; the effect value only sets the
        // duration.
        pkControl.ActiveJumpItem(3.8f);
    }

    public override void EndItem()
    {
        base.EndItem();

        pkControl.RestoreJump();
        // Ending the jump also turns coin sorbing off.
        pkControl.SetEnableSorbCoin(false);
    }

}

public class NPCICPDash : NPCICPItemBase
{

    public float TimeLong;
    float timer;

    /// <summary>
    /// Starts true, so Update does nothing until BeginItem runs.
    /// </summary>
    bool end = true;

    public NPCICPDash(float _effectValue)
        : base(ItemType.ICPDash, _effectValue)
    {
        TimeLong = _effectValue;
    }

    public override void BeginItem(PKControl _pk)
    {
        base.BeginItem(_pk);

        if (pkControl.CurSkill.CurSkillType.Equals(SkillType.MoreTime4Item))
        {
            TimeLong = (pkControl.CurSkill as NPCSkillMoreTime4Item).UseMoreTime4ItemSkill(TimeLong);
        }

        // The dash itself is run by the speed manager; this object only tracks when its own copy
        // of the duration ends.
        pkControl.CurSpeedManager.StartDash(TimeLong);

        end = false;
        timer = 0;
    }
	
	/// <summary>
	/// Extends both the speed manager's dash and this item's duration by the same amount, so the
	/// two stay in step.
	/// </summary>
	public void AddCondition( float _deltaCondition )
	{
        pkControl.CurSpeedManager.AddDashTime(_deltaCondition);
        TimeLong += _deltaCondition;
	}

    public override void Update()
    {
        if (end)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer > TimeLong)
        {
            timer = 0;
            end = true;
        }
    }

    public bool IsFinish()
    {
        return end;
    }
}

public class NPCICPHealHP : NPCICPItemBase
{

    int healHP;
    public NPCICPHealHP(float _effectValue)
        : base(ItemType.ICPHealHP, _effectValue)
    {
        // The effect value is truncated to whole HP, e.g. 2.9 heals 2.
        healHP = (int)_effectValue;
    }

    public override void BeginItem(PKControl _pk)
    {
        base.BeginItem(_pk);

        pkControl.HealHP(healHP);
    }
}

public class NPCICPCoin : NPCICPItemBase
{

    public int CoinNum;

    public NPCICPCoin(float _effectValue)
        : base(ItemType.ICPCoin, _effectValue)
    {
        CoinNum = (int)_effectValue;
    }

    public override void BeginItem(PKControl _pk)
    {
        base.BeginItem(_pk);

        // Adds straight into this NPC's statistics for the current run.
        PKLogic.m_pIns.CurNPCMap[pkControl.CurNPCType].CurStatisticsInfo.Gold += CoinNum;
    }

}

public class NPCICPGem : NPCICPItemBase
{

    public int GemNum;

    public NPCICPGem(float _effectValue)
        : base(ItemType.ICPGem, _effectValue)
    {
        GemNum = (int)_effectValue;
    }

    public override void BeginItem(PKControl _pk)
    {
        base.BeginItem(_pk);

        PKLogic.m_pIns.CurNPCMap[pkControl.CurNPCType].CurStatisticsInfo.Gem += GemNum;
    }
}

public class NPCICPShield : NPCICPItemBase
{
    public float TimeLong;
    float timer;

    bool end = true;

    public NPCICPShield(float _effectValue)
        : base(ItemType.ICPShield, _effectValue)
    {
        TimeLong = _effectValue;
        end = true;
        timer = 0;
    }

    public override void BeginItem( PKControl _pk )
    {
        base.BeginItem(_pk);

        if (pkControl.CurSkill.CurSkillType.Equals(SkillType.MoreTime4Item))
        {
            TimeLong = (pkControl.CurSkill as NPCSkillMoreTime4Item).UseMoreTime4ItemSkill(TimeLong);
        }

        pkControl.BeInShield = true;

        end = false;
    }
	
	public void AddCondition( float _deltaCondition )
	{
        // Only the duration grows; the running timer keeps its count.
        TimeLong += _deltaCondition;
	}

    public override void Update()
    {
        if (end)
        {
            return;
        }
        timer += Time.deltaTime;
        // Ends on timeout, or as soon as the shield flag has been cleared elsewhere.
        if ( timer > TimeLong || !pkControl.BeInShield)
        {
			timer = 0;
            end = true;
        	pkControl.BeInShield = false;
        }
    }

    public bool IsFinish()
    {
        return end;
    }
}

public class NPCICPTitanDrug : NPCICPItemBase
{
    public float TimeLong;
    float timer;

    bool end = true;

    public NPCICPTitanDrug(float _effectValue)
        : base(ItemType.ICPTitanDrug, _effectValue)
    {
        TimeLong = _effectValue;
        end = true;
        timer = 0;
    }

    public override void BeginItem(PKControl _pk)
    {
        base.BeginItem(_pk);

        if (pkControl.CurSkill.CurSkillType.Equals(SkillType.MoreTime4Item))
        {
            TimeLong = (pkControl.CurSkill as NPCSkillMoreTime4Item).UseMoreTime4ItemSkill(TimeLong);
        }

        pkControl.BeInTitan = true;

        end = false;
    }
	
	public void AddCondition( float _deltaCondition )
	{
        TimeLong += _deltaCondition;
	}

    public override void Update()
    {
        if (end)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer > TimeLong || !pkControl.BeInTitan)
        {
			timer = 0;
            end = true;
        	pkControl.BeInTitan = false;
        }
    }

    public bool IsFinish()
    {
        return end;
    }
}

public class NPCICPLightning : NPCICPItemBase
{
    public float TimeLong;

    /// <summary>
    /// Created only when the lightning state turns on, so Update does nothing until then.
    /// </summary>
    ProgressCntrol pc;
    float timer;
    

    public NPCICPLightning(float _effectValue)
        : base(ItemType.ICPLightning, _effectValue)
    {
        TimeLong = _effectValue;

        timer = 0;
    }

    public override void BeginItem(PKControl _pk)
    {
        base.BeginItem(_pk);

        if (pkControl.CurSkill.CurSkillType.Equals(SkillType.MoreTime4Item))
        {
            TimeLong = (pkControl.CurSkill as NPCSkillMoreTime4Item).UseMoreTime4ItemSkill(TimeLong);
        }

        // Lightning is started through the shared RoleRunLogic, and the handler below waits for
        // its state event.
        RoleRunLogic.m_pIns.PreLightning();

        RoleRunLogic.OnLightningStateChange += onLightningStateChangeHandler;
    }

    private void onLightningStateChangeHandler(bool _beLightning)
    {
        // A progress control is made only when lightning turns on while RoleControl's role is not
        // dead.
        if (_beLightning && !RoleControl.m_pIns.m_bDead)
        {
            pc = new ProgressCntrol( m_ItemType , TimeLong );
        }
    }

    public override void Update()
    {
        if (pc != null)
        {
            timer += Time.deltaTime;
            pc.Update(0f);

            // Ends on timeout, when the progress control reports its end, or when RoleRunLogic
            // leaves lightning.
            if (timer >= TimeLong || pc.IsEnd() || !RoleRunLogic.m_pIns.BeInLightning)
            {
                EndItem();
            }
        }
    }

    public override void EndItem()
    {
        // Does nothing until lightning has started; the state event handler is removed here.
        if (pc != null) {
            RoleRunLogic.m_pIns.BeInLightning = false;

            if (!pc.IsFinish()) {
                pc.Finish();
            }

            pc = null;

            RoleRunLogic.OnLightningStateChange -= onLightningStateChangeHandler;
        }
    }

    /// <summary>
    /// Reports finished while no progress control exists.
    /// </summary>
    public bool IsFinish()
    {
        if (pc == null)
        {
            return true;
        }
        return pc.IsEnd();
    }

}
