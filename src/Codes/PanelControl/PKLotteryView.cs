/*
 * Drives a lottery wheel panel. It lays out pooled award items from a Wheel, spins a pointer with
 * three chained rotation tweens, and once the pointer stops plays sound and an effect before
 * opening a win tip. Callers start with Init and then LotteryBegin. The speed-up tween hands over
 * to a looping spin, and LotteryOnce, given the result, switches to the slow-down tween that lands
 * on the chosen sector. The win and fail tips are created on first use and shared by the result
 * path and the mail path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
public class PKLotteryView : MonoBehaviour
{
    [SerializeField]
    protected Transform pointTrans;
    [SerializeField]
    protected Transform center;
    [SerializeField]
    [Range(120f,200f)]
    protected float radius;
    [SerializeField]
    [Range(50f,100f)]
    float countRadius = 70;
    [SerializeField]
    protected PKLotteryAward awardPrefab;

    /// <summary>
    /// Pool of award items; Init takes from its front before instantiating new ones, and Recycle is
    /// the only place items are added.
    /// </summary>
    protected IList<PKLotteryAward> cachedAwardLst = new List<PKLotteryAward>();
    /// <summary>
    /// Award items currently laid out; Init appends to it and Recycle removes from it.
    /// </summary>
    protected IList<PKLotteryAward> curAwardLst = new List<PKLotteryAward>();
    
    protected Wheel item;

    /// <summary>
    /// Colors on a 0 to 255 scale, indexed by AwardID and divided by 255 in Init, so
    /// (81,141,28,255) becomes about (0.32,0.55,0.11,1).
    /// </summary>
    List<Color> awardColorLst = new List<Color>() {
         new Color(81f,141f,28f,255f),                      //0
         new Color(21f,126f,00f,255f),
         new Color(19f,95f,00f,255f),
         new Color(00f,136f,122f,255f),
         new Color(19f,122f,169f,255f),
         new Color(66f,66f,149f,255f),
         new Color(109f,46f,167f,255f),
         new Color(152f,39f,125f,255f),
         new Color(149f,40f,40f,255f),
         new Color(192f,67f,33f,255f),
         new Color(178f,98f,8f,255f),
         new Color(177f,59f,1f,255f),                       //11
    };

    /// <summary>
    /// Z rotation handed to each award item by AwardID; the six values repeat for IDs 6 to 11.
    /// </summary>
    List<float> awardRotLst = new List<float>() {
        -15,            //0
        -45,
        -75,
        75,
        45,
        15,

        -15,
        -45,
        -75,
        75,
        45,
        15,             //11
    };
    
    public virtual void Init(Wheel _item)
    {
        item = _item;

        // Items from an earlier Init are only hidden here; they stay in curAwardLst until Recycle
        // moves them to the pool.
        for (int i = curAwardLst.Count - 1; i >= 0; --i)
        {
            curAwardLst[i].gameObject.SetActive(false);
        }

        for(int i = 0; i < _item.AwardLst.Count; ++i)
        {
            PKLotteryAward curAward = null;

            if(cachedAwardLst.Count > 0)
            {
                curAward = cachedAwardLst[0];
                curAward.gameObject.SetActive(true);
                cachedAwardLst.RemoveAt(0);
            }
            else
            {
                curAward = Instantiate(awardPrefab) as PKLotteryAward;

            }

            // Color and rotation are looked up by AwardID, not by list position, so every AwardID
            // must be between 0 and 11.
            curAward.Init(this, center, radius, countRadius, _item.AwardLst[i], awardColorLst[_item.AwardLst[i].AwardID] / 255f, new Vector3(0f, 0f, awardRotLst[_item.AwardLst[i].AwardID]));

            curAwardLst.Add(curAward);
        }

        pointTrans.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Moves an item from the active list to the pool without changing whether it is active.
    /// </summary>
    public virtual void Recycle(PKLotteryAward _pkLotteryAward)
    {
        curAwardLst.Remove(_pkLotteryAward);
        cachedAwardLst.Add(_pkLotteryAward);
    }

    PKLotteryWinTip _pkLotteryWinTipObj = null;
    /// <summary>
    /// Created and registered on first access and told which view owns it; later reads return the
    /// same instance.
    /// </summary>
    PKLotteryWinTip pkLotteryWinTipObj
    {
        get
        {
            if(null == _pkLotteryWinTipObj)
            {
                _pkLotteryWinTipObj = PopPackageLogic.m_pIns.RegistTip<PKLotteryWinTip>("WinAPriceTip");
                _pkLotteryWinTipObj.InitCurLotteryView(this);
            }
            return _pkLotteryWinTipObj;
        }
    }

    PKLotteryFailTip _pkLotteryFailTipObj = null;
    /// <summary>
    /// Registered on first access like the win tip, but not bound to this view.
    /// </summary>
    PKLotteryFailTip pkLotteryFailTipObj
    {
        get
        {
            if (null == _pkLotteryFailTipObj)
            {
                _pkLotteryFailTipObj = PopPackageLogic.m_pIns.RegistTip<PKLotteryFailTip>("NotWinAPriceTip");
            }
            return _pkLotteryFailTipObj;
        }
    }

    public TweenRotation PointRootTweenSpeedUp;

    public TweenRotation PointRootTweenUniform;

    public TweenRotation PointRootTweenSlowDown;

    /// <summary>
    /// First spin phase: restarts the speed-up tween from its beginning and registers
    /// LotteryUniform to run when it finishes.
    /// </summary>
    public virtual void LotteryBegin()
    {
        PointRootTweenSpeedUp.enabled = true;
        PointRootTweenSpeedUp.ResetToBeginning();
        PointRootTweenSpeedUp.PlayForward();
        PointRootTweenSpeedUp.SetOnFinished(LotteryUniform);
    }

    public virtual void LotteryUniform()
    {
        PointRootTweenSpeedUp.enabled = false;
        PointRootTweenUniform.enabled = true;
        // Starts the loop from wherever the speed-up left the pointer, so the handover has no
        // jump, then loops toward -360 degrees.
        PointRootTweenUniform.from = PointRootTweenSpeedUp.transform.localEulerAngles;
        PointRootTweenUniform.to = new Vector3(0, 0, -360);
        PointRootTweenUniform.style = UITweener.Style.Loop;
        PointRootTweenUniform.ResetToBeginning();
        PointRootTweenUniform.PlayForward();
    }

    /// <summary>
    /// Network failure: shows the fail tip and stops all three tweens, whichever phase is running.
    /// </summary>
    public virtual void LotteryFailNet()
    {
        pkLotteryFailTipObj.LotteryFailNet();
        PointRootTweenUniform.enabled = false;
        PointRootTweenSpeedUp.enabled = false;
        PointRootTweenSlowDown.enabled = false;
    }

    /// <summary>
    /// Shows the count failure tip and stops only the slow-down tween.
    /// </summary>
    public virtual void LotteryFailNum()
    {
        pkLotteryFailTipObj.LotteryFailNum();
        PointRootTweenSlowDown.enabled = false;
    }

    WheelAward curWheelAward;
    Action callback;
    /// <summary>
    /// Stores the award and callback for showAwardPop, then eases the pointer from its current
    /// angle into the sector of _awardID.
    /// </summary>
    public virtual void LotteryOnce(int _awardID, WheelAward _award, Action _callback)
    {
        curWheelAward = _award;
        callback = _callback;
        // Each sector spans 30 degrees, and the range is pulled in 3 degrees from both edges; for
        // _awardID 2 it runs from -63 to -87.
        float fromDegree = _awardID * -30;
        float toDegree = fromDegree - 30;
        fromDegree = fromDegree - 3;
        toDegree = toDegree + 3;
        PointRootTweenUniform.enabled = false;

        PointRootTweenSlowDown.enabled = true;
        PointRootTweenSlowDown.from = PointRootTweenUniform.transform.localEulerAngles;
        // A random angle in that range minus one extra turn; for _awardID 2 the target lies
        // between -447 and -423 degrees.
        PointRootTweenSlowDown.to = new Vector3(0, 0, UnityEngine.Random.Range(toDegree, fromDegree) - 360);
        PointRootTweenSlowDown.style = UITweener.Style.Once;
        PointRootTweenSlowDown.ResetToBeginning();
        PointRootTweenSlowDown.PlayForward();
        PointRootTweenSlowDown.SetOnFinished(poinStopPrepareShowAward);
    }

    void poinStopPrepareShowAward()
    {
        PKLotteryPanel.m_pIns.PlayLotterySound();
        SoundController.m_pIns.PlaySoundByName("Pumping");
        GameObject effectObj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LOTTORY, false);
        effectObj.transform.parent = transform;
        effectObj.transform.localPosition = Vector3.zero;

        // The effect is destroyed after 1 second, and the award popup opens 0.3 seconds later.
        Destroy(effectObj, 1.0f);

        // Invoke finds the method by its name string, so renaming showAwardPop breaks this call.
        Invoke("showAwardPop", 1.3f);
    }

    /// <summary>
    /// Fills the win tip with the award stored by LotteryOnce, then runs its callback, which must
    /// not be null.
    /// </summary>
    void showAwardPop()
    {
        pkLotteryWinTipObj.InitShow(curWheelAward);
        callback();
    }

    public void Invoke_GotoMail()
    {
        // Closing goes through the lazy getters, so a tip not yet shown is created here just to be
        // closed.
        pkLotteryWinTipObj.Invoke_ClosePop();
        pkLotteryFailTipObj.Invoke_ClosePop();
        UILogic.m_pIns.RegistPanel(PANEL_NAME.MAIL_PANEL, "MailPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.MAIL_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.PKLOTTERY_PANEL);
        
        // The request animation shown here is hidden by whichever of the two handlers below runs.
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(true, false);

        Singleton<ServerLogic>.Instance.GetMailLst(UserAccount.Instance.UID, refreshMailLstSuccess, refreshMailLstFail);
    }

    void refreshMailLstSuccess(string _mailJson)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        
        // Splits the response on '|' and parses only its second part as JSON, handing its mail
        // field to MailManager; a response without '|' throws here.
        Singleton<MailManager>.Instance.Init(JsonMapper.ToObject(_mailJson.Split('|')[1])["mail"], MailViewManager.m_pIns.ShowMailInfo);
    }

    void refreshMailLstFail(string _err)
    {
        PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
        // Shows a network error prompt asking the user to try again later.
        PopPackageLogic.m_pIns.ShowRequestFail("您的网络连接有问题，请稍后重试！");
    }
}
