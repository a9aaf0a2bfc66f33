/*
 * Runs the result screen of a two-player mode. It poses two hero models taken from the shared
 * character manager, scales them up and dresses them. It staggers firework effects above one of
 * the two figures. ShowResult is the entry point: it puts the child-flagged info first, calls
 * QinZiShowModel and ShowQinZiEffect, then hands the win and fail poses to PlaySound and
 * FailPlayAnim. When both players share a role type, the second figure is an instantiated copy
 * held in modelCopy. ResetPoss and ModelAndCameraReset undo the posing before
 * Invoke_StartQinZiLottory opens the slot panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QinZiResultPanelLogic : BaseWin
{

    /// <summary>
    /// Assigned only in Awake, so it stays null until the registered panel object wakes.
    /// </summary>
    private static QinZiResultPanelLogic _pIns = null;
    public UILabel[] GameGoalContext;
    public UILabel[] ResultName;
    public UILabel FormerResultNumber;
    public UILabel LatterResultNumber;
    public GameObject[] FormerPicObj;
    public GameObject[] LatterPicObj;
    public GameObject[] FormerNamePic;
    public GameObject[] LatterNamePic;
    public UILabel FormerRoleName;
    public UILabel LatterRoleName;
    public Animation GameResultAnim;
    public Animation[] WinAnim;
    public GameObject[] TimeShort;
    public Animation[] ScoreAnim;
    public GameObject[] FailLine;
    public UISprite[] GoalIcon;
    List<GameObject> roleModelCopyLst = null;
    GameObject _roleRoot;
    public bool InQinZiShowModel;
    GameObject modelCopy;
    static int effectNumber = 5;//特效数量
    float waitTime = 0f;

    public static QinZiResultPanelLogic m_pIns
    {
        get
        {
            // Registration is expected to bring the panel to life, and its Awake then fills _pIns
            // for the return below.
            if (_pIns == null)
            {
                UILogic.m_pIns.RegistPanel(PANEL_NAME.QINZIRESULT_PANEL, "QinZiResultPanel");
            }
            return QinZiResultPanelLogic._pIns;
        }
        private set
        {
            QinZiResultPanelLogic._pIns = value;
        }
    }

    void Awake()
    {
        m_pIns = this;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// On first access, copies the references in HeroModelLst into a new list, so entries added to
    /// HeroModelLst later do not appear here.
    /// </summary>
    public List<GameObject> RoleModelCopyLst
    {
        get
        {
            if (roleModelCopyLst == null)
            {
                roleModelCopyLst = new List<GameObject>();
                roleModelCopyLst.AddRange(RoleModel.m_pIns.HeroModelLst);
            }
            return roleModelCopyLst;
        }
    }

    GameObject roleRoot
    {
        get
        {
            if (null == _roleRoot)
                _roleRoot = RoleModel.m_pIns.gameObject;
            return _roleRoot;
        }
    }

    /// <summary>
    /// Keys 1 to 5 match the loop bounds in ShowQinZiEffect, which looks up positions 1 through
    /// effectNumber.
    /// </summary>
    static IDictionary<int, Vector3> EffectPositionMap = new Dictionary<int, Vector3>
    {
        {1,new Vector3(0,248,0)},
        {2,new Vector3(-146,189,0)},
        {3,new Vector3(79,318,0)},
        {4,new Vector3(-140,318,0)},
        {5,new Vector3(180,150,0)}
    };

    Vector3 formerModelOri = new Vector3(0f,0f,0f);
    Vector3 latterModelOri = new Vector3(0f,0f,0f);
    /// <summary>
    /// -1 means no shared model is posed in that slot; QinZiShowModel sets these and
    /// ModelAndCameraReset clears them.
    /// </summary>
    int formerModel = -1;
    int latterModel = -1;
    public void ShowQinZiEffect(bool _isUp)
    {
        // Each StartCoroutine runs createQinZiEffect up to its first yield, adding 0.8 to the
        // shared waitTime. The five effects therefore fire at 0.8, 1.6, 2.4, 3.2 and 4.0 seconds,
        // and waitTime returns to 0 after the fifth start.
        for (int i = 1; i <= effectNumber; ++i)
        {
            StartCoroutine(createQinZiEffect(EffectPositionMap.GetValueByKey(i), _isUp));
            if (i == effectNumber)
                waitTime = 0f;
        }
    }

    IEnumerator createQinZiEffect(Vector3 _pos, bool _isUp)
    {
        waitTime = waitTime + 0.8f;
        yield return new WaitForSeconds(waitTime);

        GameObject eff = null;
        eff = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SETTLE_SMALL, false);
        eff.transform.parent = this.transform;

        // Positions are offsets from the panel's own localPosition; when _isUp is false the same
        // pattern sits 335 units lower.
        if (_isUp)
            eff.transform.localPosition = this.transform.localPosition + _pos;
        else
            eff.transform.localPosition = this.transform.localPosition + _pos + new Vector3(0, -335, 0);
        SoundController.m_pIns.PlaySoundByName("FireWork");    
        // Each effect lives for 1.5 seconds after it spawns.
        Destroy(eff, 1.5f);
    }
    IEnumerator EffectWait()
    {

        yield return new WaitForSeconds(0.8f);

    }
    public void QinZiShowModel(int _formerRoleType, int _latterRoleType, CLOTH_INDEX_TYPE _formerRoleCloth = CLOTH_INDEX_TYPE.FIRST, CLOTH_INDEX_TYPE _latterRoleCloth = CLOTH_INDEX_TYPE.FIRST)
    {

        CameraController.m_pIns.MainPanelRoleResetCamera();
        CameraController.m_pIns.CharacterPanelRoleSetCamera();
        InQinZiShowModel = true;
        // The indexer returns the CharacterManager hero, so the real shared model is changed; its
        // scale is saved first so that ModelAndCameraReset can restore it.
        this[_formerRoleType].SetActive(true);
        formerModelOri = this[_formerRoleType].transform.localScale;
        formerModel = _formerRoleType;
        this[_formerRoleType].transform.localScale = new Vector3(2, 2, 2);
        this[_formerRoleType].transform.localPosition = new Vector3(1.2f, 2.62f, 0);
        this[_formerRoleType].GetComponent<HeroSuitManager>().ChangeSuit(_formerRoleCloth, false,false);
        // A shared model can appear only once, so a matching role gets a clone under the RoleModel
        // root, and latterModel stays -1 so the reset never rescales it.
        if (_formerRoleType == _latterRoleType)
        {           
            modelCopy = (GameObject)GameObject.Instantiate(RoleModelCopyLst[_latterRoleType], Vector3.zero, RoleModelCopyLst[_latterRoleType].transform.localRotation);
            modelCopy.transform.parent = roleRoot.transform;
            modelCopy.transform.localScale = new Vector3(2, 2, 2);
            modelCopy.transform.localPosition = new Vector3(1.2f, -0.9f, 0);
            // The clone gets its own pose component, which PlaySound and FailPlayAnim drive
            // whenever _same is true.
            modelCopy.AddComponent<CharacterPanelRolePossAnim>();
            modelCopy.GetComponent<HeroSuitManager>().ChangeSuit(_latterRoleCloth, false,false);
        }
        else
        {
            this[_latterRoleType].SetActive(true);
            latterModelOri = this[_latterRoleType].transform.localScale;
            latterModel = _latterRoleType;
            this[_latterRoleType].transform.localScale = new Vector3(2, 2, 2);
            this[_latterRoleType].transform.localPosition = new Vector3(1.2f, -0.85f, 0);
            this[_latterRoleType].GetComponent<HeroSuitManager>().ChangeSuit(_latterRoleCloth, false,false);
        }

        // Matches the 0.8 second delay of the first firework.
        Invoke("winSound", 0.8f);
    }

    void winSound()
    {
        SoundController.m_pIns.PlaySoundByName("Effext_Win");
    }

    /// <summary>
    /// Plays the winner's pose; _role is 0-based, and adding 1 turns it back into the RoleType
    /// value. With identical roles and a latter-side winner, the copy receives the pose.
    /// </summary>
    public void PlaySound(bool _isLatterFail, int _role, bool _same)
    {       
        if (_same)
        {
            if (_isLatterFail)
            {
                CharacterManager.m_pIns.GetPosAnim(_role).SetQinZi(_role + 1);
            }
            else
            {
                modelCopy.transform.GetComponent<CharacterPanelRolePossAnim>().SetQinZi(_role + 1);
            }

        }
        else
        {
             CharacterManager.m_pIns.GetPosAnim(_role).SetQinZi(_role + 1);
        }
    }

    /// <summary>
    /// Mirrors PlaySound for the loser: the copy is used only when the latter figure fails and the
    /// roles match.
    /// </summary>
    public void FailPlayAnim(bool _isLatterFail, int _failRole, bool _same)
    {
        if (!_isLatterFail)
        {
            CharacterManager.m_pIns.GetPosAnim(_failRole).SetQinZiFail(_failRole + 1);
        }
        else
        {
            if (_same)
            {
                modelCopy.transform.GetComponent<CharacterPanelRolePossAnim>().SetQinZiFail(_failRole + 1);
            }
            else
            {
                CharacterManager.m_pIns.GetPosAnim(_failRole).SetQinZiFail(_failRole + 1);
            }
        }
    }

    /// <summary>
    /// RoleType is 1-based, so subtracting 1 gives the hero index. Example: child RoleType 3 with
    /// IsChild true, parent RoleType 1, childWin true gives former index 2 and latter index 0, with
    /// fireworks in the upper position.
    /// </summary>
    public void ShowResult(bool _childWin, QinZiLogic.QinZiInfo _childInfo, QinZiLogic.QinZiInfo _parentInfo)
    {
        if (_childInfo.IsChild)
        {
            QinZiShowModel(_childInfo.RoleType - 1, _parentInfo.RoleType - 1, _childInfo.ClothType, _parentInfo.ClothType);
            ShowQinZiEffect(_childWin);
        }
        else
        {
            QinZiShowModel(_parentInfo.RoleType - 1, _childInfo.RoleType - 1, _parentInfo.ClothType, _childInfo.ClothType);
            ShowQinZiEffect(!_childWin);
        }

        // Reads the role types from the QinZiLogic singleton rather than from the parameters.
        bool same = QinZiLogic.m_pIns.ChildInfo.RoleType == QinZiLogic.m_pIns.ParentInfo.RoleType;

        if (_childWin)
        {
            // If the child is the former figure, the losing parent is the latter, so IsChild
            // serves as the latter-fails flag.
            PlaySound(_childInfo.IsChild, _childInfo.RoleType - 1,same);
            FailPlayAnim(_childInfo.IsChild, _parentInfo.RoleType - 1, same);
        }
        else
        {
            PlaySound(!_childInfo.IsChild, _parentInfo.RoleType - 1, same);
            FailPlayAnim(!_childInfo.IsChild, _childInfo.RoleType - 1,same);
        }
    }

    public GameObject QZSlot
    {
        get
        {
            return UILogic.m_pIns.GetQZLotteryPanel();
        }
    }
    public void Invoke_StartQinZiLottory()
    {
        ResetPoss();
        QZSlot.SetActive(true);
        QZSlotManager.m_pIns.StartScroll(QinZiLogic.m_pIns.ChildWin);
    }



    public GameObject this[int _index]
    {
        get
        {

            return CharacterManager.m_pIns[_index];
        }
    }

    /// <summary>
    /// formerModel is reset without a -1 check, so this follows a QinZiShowModel call; latterModel
    /// is reset only when a distinct second model was posed.
    /// </summary>
    public void ResetPoss()
    {
        CharacterManager.m_pIns.GetPosAnim(formerModel).ResetQinZi();
        if(latterModel != -1)
        {
            CharacterManager.m_pIns.GetPosAnim(latterModel).ResetQinZi();
        }

        ModelAndCameraReset();
    }

    public void ModelAndCameraReset()
    {
        CameraController.m_pIns.MainPanelRoleResetCamera();
        CameraController.m_pIns.CharacterPanelRoleSetCamera();
        // Hides every shared hero and removes any clone, so nothing posed stays visible.
        for (int i = 0; i < CharacterManager.m_pIns.GetHeroCount(); ++i)
        {
            this[i].SetActive(false);
            GameObject.Destroy(modelCopy);
        }
        if(formerModel != -1)
        {
            this[formerModel].transform.localScale = formerModelOri;
        }
        if(latterModel != -1)
        {
            this[latterModel].transform.localScale = latterModelOri;
        }
        // Clearing the indices keeps a second reset from reapplying stale scales.
        formerModel = -1;
        latterModel = -1;
    }
}
