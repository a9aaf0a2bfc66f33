/*
 * Runs an in-game item slot with two timers: a cooldown that blocks reuse and drains the cdSpr
 * overlay, and an effect control that tracks the running effect. UseBeginItem uses an item only
 * when there is no cooldown and no unfinished effect, then starts the cooldown in level mode and
 * creates a fresh effect control. Init and ResetProgress stop the cooldown, and AddCondition and
 * IsFinish need an effect control created by UseBeginItem.
 */
using UnityEngine;

public class ItemInMainPanelShop : ItemInShopBase
{
    public bool BInCD { get; private set; }

    public UILabel CandyRMBNumber;

    ProgressTimer cdTimer;
    ProgressCntrol pc;

    [SerializeField]
    private UISprite cdSpr;


    public override void Init()
    {
        base.Init();
        initCD();
    }

    void Start()
    {

    }

    /// <summary>
    /// Returns the remaining count whether or not the purchase succeeded.
    /// </summary>
    public virtual int Invoke_BuyBeginItem()
    {
        if (couldBuyIPItem(CurItemType, 1) && !ItemClassManager.m_pIns.GetItem(CurItemType, 1))
        {
            MyDebug.LogError("Item count has been Max!!");
        }

        int surplusNumber = ItemClassManager.m_pIns.GetItemSurplusNumber(CurItemType);
        return surplusNumber;
    }
    /// <summary>
    /// The sound plays only after the base check has already spent the currency.
    /// </summary>
    protected override bool couldBuyIPItem(int _itemType, int _itemNum = 1)
    {
        bool ret = base.couldBuyIPItem(_itemType, _itemNum);
        if (ret)
        {
            SoundController.m_pIns.PlaySoundByName("GetProp");
        }
        return ret;
    
    }
    /// <summary>
    /// use begin item
    /// </summary>
    /// <returns> -1 if no item in bag</returns>
	public virtual int UseBeginItem()
	{
        // -2 signals a cooldown refusal, distinct from -1 for an empty bag.
        if (BInCD) {
            Debug.LogError("!!!!!!!!!!!!!!!!!!!!!!BInCD");
            return -2;}


        int surplusNumber = -1; // -1 if no item in bag      

        // An unfinished effect blocks reuse, and the count comes back unchanged.
        if (pc != null && !pc.IsFinish())
        {
            surplusNumber = ItemClassManager.m_pIns.GetItemSurplusNumber(CurItemType);
            return surplusNumber;
        }
        ResetEffectProgress();  
        
        if (RoleRunLogic.m_pIns.UseItem(CurItemType) )
		{
            CollectInfoManager.instance.FinishUseItem(CurItemType.ToString());
            surplusNumber = ItemClassManager.m_pIns.GetItemSurplusNumber(CurItemType);
            // The item's level selects its config, whose CD sets the cooldown length and whose
            // EffectValue feeds the new effect.
            int level = (int)ItemClassManager.m_pIns.ItemRunningObj.ItemTypeLevelMap[CurItemType];
            GameLogicNew.ItemLogic.ItemInfoAdvance info = (GameLogicNew.ItemLogic.ItemInfoAdvance)ItemClassManager.m_pIns.ItemConfigObj.ItemConfigMap[CurItemType][level];
            if(Singleton<LevelTargetManager>.Instance.IsInLevelModel){
                BInCD = true;
                if (cdTimer != null)
                {
                    cdTimer.Reset(DRIVE_TYPE.ONCE, info.CD, cdCallBack);
                }
                else
                {
                    cdTimer = new ProgressTimer(DRIVE_TYPE.ONCE, info.CD, cdCallBack);
                }
                cdTimer.OnProgressChange = progressChange;
                cdTimer.StartCount();
            }
          
            pc = new ProgressCntrol(CurItemType, info.EffectValue);
		}
		return surplusNumber;
	}

    private void cdCallBack()
    {
        BInCD = false;
    }
    private void progressChange(float _progress)
    {
        // Progress runs from 0 to 1, so a progress of 0.25 leaves the overlay 0.75 full.
        cdSpr.fillAmount = 1 - _progress;
    }
    public void ResetProgress()
    {
        cdSpr.fillAmount = 0; ;
        initCD();
    }
    /// <summary>
    /// Detaching the callback and pausing the timer keep a stopped countdown from redrawing cdSpr.
    /// </summary>
    private void initCD()
    {
        if (cdTimer != null)
        {
            cdTimer.OnProgressChange = null;
            cdTimer.PauseCount(true);
        }
       
        BInCD = false;
    }

    public void ResetEffectProgress()
    {
        if (pc != null)
        {
            pc.Finish();
            pc = null;
        }
    }
    public void CallUpdate()
    {
        if (pc != null)
        {
            pc.Update(0);
        }
    }
    /// <summary>
    /// Needs pc, which only UseBeginItem sets and ResetEffectProgress clears.
    /// </summary>
    public virtual void AddCondition(float _deltaCondition)
    {
        pc.AddCondition(_deltaCondition);
    }
    
    public virtual bool IsFinish()
    {
        return pc.IsEnd();

    }

}
