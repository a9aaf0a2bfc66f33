/*
 * Switches between UI panels for the game. It maps PANEL_NAME values to BaseWin panels, which are
 * either found under the UI root or loaded from Resources, and keeps a PanelHistoryLst to drive
 * back navigation. Each switch shows the target panel with its forward tween and hides the other
 * active panels with reverse tweens. A switch also runs side effects chosen from both the target
 * and the previous panel, touching cameras, characters, progress bars and game state. Init must
 * run after Awake so that panelMap is filled before INIT_PANEL is shown. Escape in Update passes
 * through a chain of modal checks before falling back to BringLastPanelIn, which cleans up the
 * current panel and then pops the history.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 系统中各个panel跳转逻辑实现
/// </summary>
public class UILogic : MonoBehaviour
{
    #region Member Variable
    /// <summary>
    /// 唯一实例对象
    /// </summary>
    public static UILogic m_pIns = null;

    /// <summary>
    /// ui层次父对象的Transform
    /// </summary>
    public Transform UIRootTrans { get; private set; }

    /// <summary>
    /// Resolved once in Awake from the PopPackage child of the UI root.
    /// </summary>
    public Transform PopPackageRootTrans { get; private set; }

    /// <summary>
    /// 屏幕背景对象
    /// </summary>
	public GameObject BackGround;

    /// <summary>
    /// Shown together with the background for panels other than MAIN and PAUSE, except for
    /// CHARACTER_PANEL and UPGRADE_PANEL, where bringInPanel hides it.
    /// </summary>
    public GameObject BackLeafObj;

	/// <summary>
    /// 游戏开始关闭的对象
	/// </summary>
	public GameObject[] GameStartClosed;

    /// <summary>
    /// 主界面中大NPC的所有父对象
    /// </summary>
    public GameObject HenObj;
    
    /// <summary>
    /// 当前panel的名称
    /// </summary>
    [SerializeField]
    private PANEL_NAME curPanelName;

    /// <summary>
    /// 是否有礼包页面显示
    /// </summary>
    private bool havePackageShow;

    /// <summary>
    /// panel名称Panel路径名关联哈希表
    /// </summary>
    private Dictionary<PANEL_NAME, string> panelNameMap = new Dictionary<PANEL_NAME, string>();

    /// <summary>
    /// panel名称对panel基类引用关联
    /// </summary>
    private Dictionary<PANEL_NAME, BaseWin> panelMap = new Dictionary<PANEL_NAME, BaseWin>();

    /// <summary>
    /// panel名称对panel特殊动画组件名对特殊组件引用关联
    /// </summary>
    private IDictionary<PANEL_NAME, TweenScale> panelScaleMap = new Dictionary<PANEL_NAME, TweenScale>();

    /// <summary>
    /// Holds the TweenPosition on each panel's root object, which may be null. Entries are added
    /// together with panelScaleMap. bringInPanel indexes it with every active panelMap key, playing
    /// forward on show and reverse on hide.
    /// </summary>
    private IDictionary<PANEL_NAME, TweenPosition> panelPosMap = new Dictionary<PANEL_NAME, TweenPosition>();

    /// <summary>
    /// panel的历史记录栈队列
    /// </summary>
    private PanelHistoryLst panelHistoryLst = new PanelHistoryLst();

    /// <summary>
    /// Cache for GetQZLotteryPanel, so the lottery panel is loaded at most once while the object is
    /// alive.
    /// </summary>
    private GameObject qzLotteryPanelObj;

    /// <summary>
    /// Set by PushPanel(LOTTERY_PANEL) and cleared by PanelHistoryLst.ExQueue when that entry is
    /// popped. While it is true, Back on the main panel does not open the pause panel.
    /// </summary>
    public bool inLottorPanel;

    #endregion


    #region Other Method

    #region Unity Method
	/// <summary>
	/// Both Find calls need "/UI Root" and its PopPackage child to exist and be active at Awake.
	/// Find returns null otherwise, and reading .transform on null throws.
	/// </summary>
	private void Awake()
	{
		// Every other class reaches this controller through m_pIns, so if more than one instance
		// exists, the last one to wake is the one used.
		m_pIns = this;
        // 相机与根节点
        UIRootTrans = GameObject.Find("/UI Root").transform;
        PopPackageRootTrans = GameObject.Find("/UI Root/PopPackage").transform;
	}
    #endregion

    #region Initialization
    /// <summary>
    /// 面板对象哈希表初始化
    /// </summary>
    private void initPanelMap()
	{
        // Only entries of panelNameMap are scanned, so a panel must be named there before Init.
        // Keys already in panelMap, for example from RegistPanel, are skipped.
        foreach (KeyValuePair<PANEL_NAME, string> kv in panelNameMap)
        {
            if (panelMap.ContainsKey(kv.Key))
            {
                continue;
            }

			// GameObject.Find only finds active objects. Panels are deactivated just below, so a
			// second scan would not find them again, which is why mapped keys are skipped above.
			GameObject go = GameObject.Find("/UI Root/" + kv.Value);
            // 找到 则放入哈希表中
			if (null != go)
			{
                // Panels start hidden, and bringInPanel activates only the target.
                go.SetActive(false);
                BaseWin win = go.GetComponent<BaseWin>();
                if (null == win)
                {
                    Debug.LogError("没有找到basewin继承者 ： " + go.gameObject);
                    // break ends the whole scan, so entries after this one are not mapped during
                    // this call.
                    break;
                }
                panelMap.Add(kv.Key, win);

                // The tween entries are added only once per key. The scale tween is searched on
                // the panel and its children, while the position tween is taken from the root
                // only, and either may be null.
                if (!panelScaleMap.ContainsKey(kv.Key))
                {
                    panelScaleMap.Add(kv.Key, win.gameObject.GetComponentInChildren<TweenScale>());
                    panelPosMap.Add(kv.Key, win.gameObject.GetComponent<TweenPosition>());
                }
			}
			else
			{
                // The name stays out of panelMap, so GetPanel returns null for it and bringInPanel
                // cannot show it.
                MyDebug.LogError("Some Panel Can Not Be Found!!!" + kv.Value);
			}
        }
	}

    /// <summary>
    /// 获取指定Panel的引用
    /// </summary>
    /// <param name="_panel">Panel名称</param>
    /// <returns>返回名称匹配的Panel的引用，没有找到返回空</returns>
    public BaseWin GetPanel(PANEL_NAME _panel)
    {
        // Returns null both for unknown names and for panels whose load or BaseWin lookup failed.
        if (panelMap.ContainsKey(_panel))
        {
            return panelMap[_panel];
        }
        return null;
    }

    /// <summary>
    /// Reverses RegistPanel. It drops the name, destroys the panel object (Unity destroys it at the
    /// end of the frame), removes both tween entries and erases the name from the history. It
    /// expects panelMap to hold the name whenever panelNameMap does.
    /// </summary>
    public void UnRegistPanel(PANEL_NAME _panel)
    {
        if (panelNameMap.ContainsKey(_panel))
        {
            panelNameMap.Remove(_panel);
            Destroy(panelMap[_panel].gameObject);
            panelMap[_panel] = null;
            panelMap.Remove(_panel);
            if (panelScaleMap.ContainsKey(_panel))
            {
                panelScaleMap[_panel] = null;
                panelScaleMap.Remove(_panel);
                panelPosMap[_panel] = null;
                panelPosMap.Remove(_panel);
            }
        }
        // Runs even for names that were never registered, so stale history entries are still
        // removed.
        panelHistoryLst.UnRegistPanel(_panel);
    }

    /// <summary>
    /// Lazily instantiates a panel from Resources "Panel/&lt;name&gt;" under the UI root and maps
    /// it, once per PANEL_NAME. Later calls with the same key do nothing. BringLastPanelIn uses
    /// this for the pause panels, which are created on first pause and reused afterwards.
    /// </summary>
    public void RegistPanel(PANEL_NAME _panel, string _panelName)
    {
        if (panelNameMap.ContainsKey(_panel))
        {
        }
        else
        {
            panelNameMap.Add(_panel, _panelName);
            //main panel
            UnityEngine.Object prefab = Resources.Load("Panel/" + _panelName);
            GameObject panel = Instantiate(prefab) as GameObject;
            prefab = null;
            if (null != panel)
            {
                // Setting transform.parent keeps the world position, so the local position and
                // scale are reset afterwards to put the panel at the root's origin with unit
                // scale.
                panel.transform.parent = UIRootTrans;
                panel.transform.localPosition = Vector3.zero;
                panel.transform.localScale = Vector3.one;
                // Instantiate appends "(Clone)", so renaming to the resource name lets LoadPanel's
                // FindChild locate this object later.
                panel.name = _panelName;

                BaseWin win = panel.GetComponent<BaseWin>();
                if (null == win)
                {
                    Debug.LogError("Error : 面板 -> " + panel.name + " 没有找到basewin");
                }
                else
                {
                    // Without a BaseWin, the panel is created but left out of panelMap, so
                    // bringInPanel never shows or hides it.
                    panelMap.Add(_panel, win);
                }

                // initialize panelScaleMap
                if (!panelScaleMap.ContainsKey(_panel))
                {
                    panelScaleMap.Add(_panel, panel.GetComponentInChildren<TweenScale>());
                    panelPosMap.Add(_panel, panel.GetComponent<TweenPosition>());
                }
            }
        }
    }

    #endregion
    #region LoadPanel

    /// <summary>
    /// 加载对应名称的界面
    /// </summary>
    /// <param name="_panelName"></param>
    /// <returns>_panelName对象的引用</returns>
    public GameObject LoadPanel(string _panelName)
    {
        // Reuses an existing child of the UI root with this exact name before loading anything, so
        // repeated calls return the same object.
        Transform trans = UIRootTrans.FindChild(_panelName);
        if (null != trans)
        {
            return trans.gameObject;
        }

        //1. Load the Prefab by its path

        UnityEngine.Object prefab = Resources.Load("Panel/" + _panelName);
        // Unlike RegistPanel, this adds nothing to panelMap or the tween maps, so panels loaded
        // here are not switched by bringInPanel.
        GameObject panel = Instantiate(prefab) as GameObject;
        prefab = null;
        if (null != panel)
        {
            panel.transform.parent = UIRootTrans;
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            panel.name = _panelName;
        }
        // Only a freshly loaded Pop_Handnew starts hidden. Other panels keep the prefab's active
        // state, and an instance returned by the early lookup is left as it is.
        if (panel.name.Equals("Pop_Handnew"))
        {
            panel.SetActive(false);
        }
        return panel;
    }

    /// <summary>
    /// Unity's == treats a destroyed object as null, so the panel is loaded again if the cached one
    /// has been destroyed.
    /// </summary>
    public GameObject GetQZLotteryPanel()
    {
        if (null == qzLotteryPanelObj)
        {
            qzLotteryPanelObj = LoadPanel("QZLotteryPanel");
        }
        return qzLotteryPanelObj;
    }

    #endregion

    #region PanelTransition

    /// <summary>
    /// Core switch, called only through BringIn, so CurPanelName still holds the previous panel
    /// throughout. It sets the background, then walks panelMap. The target is activated, its
    /// position tween plays forward, and target-specific side effects run, some of which also
    /// depend on the previous panel. Every other active panel plays its tween in reverse and is
    /// deactivated.
    /// </summary>
    private void bringInPanel(PANEL_NAME _panelName)
    {
        PopPackageLogic.m_pIns.VipLevelInfpLittlePanel.SetActive(false);
        // The background state is left unchanged for MAIN and PAUSE. The MAIN branch later hides
        // it through StartGameCloseOtherPanel.
        if (_panelName != PANEL_NAME.MAIN_PANEL && _panelName != PANEL_NAME.PAUSE_PANEL)
        {
            BackGround.SetActive(true);
            if (_panelName == PANEL_NAME.CHARACTER_PANEL || _panelName == PANEL_NAME.UPGRADE_PANEL)
            {
                BackLeafObj.SetActive(false);
            }
            else
            {
                BackLeafObj.SetActive(true);
            }
            
        }
        if (_panelName == PANEL_NAME.CHARACTER_PANEL)
        {
            PowerupsPanelLogic.m_pIns.CouldUpgradeItemNumber();
        }
        foreach (KeyValuePair<PANEL_NAME, BaseWin> kv in panelMap)
        {
            if (kv.Key == _panelName)
            {
                kv.Value.gameObject.SetActive(true);


                // 开始过渡动画
                if (null != panelPosMap[kv.Key])
                {
                    panelPosMap[kv.Key].PlayForward();
                }

                // Leaving INIT_PANEL for any target runs option setup and redeem button setup.
                if (CurPanelName == PANEL_NAME.INIT_PANEL)
                {
                    if (null != OptionPanelLogic.m_pIns)
                    {
                        OptionPanelLogic.m_pIns.SomeInit();
                    }
                    InitPanelLogic.m_pIns.InitRedeemBtn();
                }

                // PAUSE_PANEL and LEVELPAUSE_PANEL are handled identically: the game is paused and
                // the background character object is shown.
                if (_panelName == PANEL_NAME.PAUSE_PANEL)
                {
                    GameUIController.m_pIns.PauseGame(true);
                    //显示背景大王瘫着睡觉
                    GameEndOpenUI();
                }
                else if (_panelName == PANEL_NAME.LEVELPAUSE_PANEL)
                {
                    GameUIController.m_pIns.PauseGame(true);
                    //显示背景大王瘫着睡觉
                    GameEndOpenUI();
                }
                else if (_panelName == PANEL_NAME.FINISH_PANEL)
                {
                    // 角色隐藏
                    CharacterManager.m_pIns.HideAll();
                    CameraController.m_pIns.CharacterPanelRoleResetCamera();
                    // 其他礼包隐藏
                    FinishPanelLogic.m_pIns.HidePackage();
                    // Reaching FINISH from MAIN means a run just ended. The top history entry is
                    // dropped and the result, share and VIP tips are set up. Arriving from any
                    // other panel only resets the role and camera focus.
                    if (CurPanelName == PANEL_NAME.MAIN_PANEL)
                    {
                        panelHistoryLst.ExQueue();
                        FinishPanelLogic.m_pIns.ShareAwardTipsInit();
                        FinishPanelLogic.m_pIns.InitShareState(GameUIController.m_pIns.enableShare);
                        FinishPanelLogic.m_pIns.ShowSpecialEffect();
                        // 隐藏计时
                        HideItemProgress();
                        SoundController.m_pIns.PlaySoundByName("Settlement of accounts");
                        resetGame();
                        PopPackageLogic.m_pIns.ShowCurVipTipInfo(VipBuffType.CoinAddition);
                        
                    }
                    else
                    {
                        RoleControl.m_pIns.Reset();
                        CameraFocus.m_pIns.ResetToInit();
                    }
                    // This counter goes up on every arrival at FINISH_PANEL or LEVELFINISH_PANEL,
                    // whatever the previous panel was.
                    PopPackageLogic.m_pIns.GameTimes4Summer ++;
                }
                else if (_panelName == PANEL_NAME.LEVELFINISH_PANEL)
                {
                    HideItemProgress();
                    SpeedManager.m_pIns.SetEnable(false);
                    RoleControl.m_pIns.Reset();
                    CameraFocus.m_pIns.ResetToInit();
                    PopPackageLogic.m_pIns.GameTimes4Summer ++;
                }
                else if (_panelName == PANEL_NAME.MAIN_PANEL)
                {
                    // 显示计时
                    PauseItemProgress(true);
                    CameraController.m_pIns.MainPanelRoleSetCamera();
                    //显示背景大王走路
                    StartGameCloseOtherPanel();
                    // 角色隐藏
                    CharacterManager.m_pIns.HideAll();
                }
                else if (_panelName == PANEL_NAME.CHARACTER_PANEL)
                {
                    // The automatic role fix is requested only outside QinZi and PK modes, and
                    // only when arriving from INIT, CHOICELEVEL, CURRANKRULE or ITEMBEGIN.
                    if (!QinZiLogic.m_pIns.IsInQinZiMode && !PKRunningLogic.m_pIns.BeInPKModel)
                    {
                        if (CurPanelName == PANEL_NAME.INIT_PANEL || CurPanelName == PANEL_NAME.CHOICELEVEL_PANEL
                            || CurPanelName == PANEL_NAME.CURRANKRULE_PANEL || CurPanelName == PANEL_NAME.ITEMBEGIN_PANEL)
                        {
                            CharacterPanelLogic.m_pIns.NeedAutoFixedRole = true;
                        }
                    }
                    CharacterPanelLogic.m_pIns.Init();
                    CharacterPanelLogic.m_pIns.ShowEffect();
                    CameraController.m_pIns.MainPanelRoleResetCamera();
                    CameraController.m_pIns.CharacterPanelRoleSetCamera();

                    HideItemProgress();
                    BossViewLogic.m_pIns.HideHP();
                    // The game is reset only when arriving from pause, finish, level pause or
                    // level choice. Re-entering CHARACTER_PANEL from itself skips it.
                    if (CurPanelName != _panelName)
                    {
                        if (CurPanelName == PANEL_NAME.PAUSE_PANEL || CurPanelName == PANEL_NAME.FINISH_PANEL
                            || CurPanelName == PANEL_NAME.LEVELPAUSE_PANEL || CurPanelName == PANEL_NAME.CHOICELEVEL_PANEL)
                        {
                            resetGame();
                        }
                    }

                    // 角色面板/故事模式问号提示
                    Singleton<UpgradeTutorial>.Instance.CharacterPanelTutorial();
                    
                }
                else if (_panelName == PANEL_NAME.INIT_PANEL)
                {
                    InitPanelLogic.m_pIns.PlayIconAnim();
                    CameraController.m_pIns.MainPanelRoleResetCamera();
                    CameraController.m_pIns.CharacterPanelRoleResetCamera();
                }
                else if (_panelName == PANEL_NAME.UPGRADE_PANEL)
                {
                    CameraController.m_pIns.MainPanelRoleResetCamera();
                    CameraController.m_pIns.CharacterPanelRoleSetCamera();
                    // Returning from POWERUPS_PANEL keeps the current model instead of changing
                    // it.
                    if (CurPanelName != PANEL_NAME.POWERUPS_PANEL)
                    {
                        CharacterManager.m_pIns.ChangeModel();
                    }
                }
                else if (_panelName == PANEL_NAME.POWERUPS_PANEL)
                {
                    CameraController.m_pIns.MainPanelRoleSetCamera();
                    CameraController.m_pIns.CharacterPanelRoleResetCamera();
                }
                else if (_panelName == PANEL_NAME.RANK_PANEL)
                {
                    CameraController.m_pIns.MainPanelRoleSetCamera();
                    CameraController.m_pIns.CharacterPanelRoleResetCamera();
                }
                else if (_panelName == PANEL_NAME.PKCONTRASTPANEL)
                {
                    CharacterManager.m_pIns.HideAll();
                    CameraController.m_pIns.CharacterPanelRoleResetCamera();
                    // Entering the PK comparison drops the top history entry and clears the PK
                    // progress bar, NPC HP and game state.
                    panelHistoryLst.ExQueue();
                    HideItemProgress();
                    PKProgressbar.m_pIns.ResetProgress();
                    NPCViewLogic.m_pIns.HideHP();
                    resetGame();
                }
                else if (_panelName == PANEL_NAME.ITEMBEGIN_PANEL)
                {
                    CameraController.m_pIns.MainPanelRoleSetCamera();
                    CameraController.m_pIns.CharacterPanelRoleResetCamera();
                    PopPackageLogic.m_pIns.ShowCurVipTipInfo(VipBuffType.CoinAddition);
                }
                else if (_panelName == PANEL_NAME.CURRANKRULE_PANEL)
                {
                    if (CurPanelName == PANEL_NAME.CHARACTER_PANEL)
                    {
                        RankViewManager.m_pIns.RefreshShow();
                    }
                }
                else if (_panelName == PANEL_NAME.CHOICELEVEL_PANEL)
                {
                    // The map position is auto-fixed only when the level choice panel is opened
                    // from CHARACTER_PANEL.
                    LevelChoicePanelLogic.m_pIns.AutoFixMapPos = 
                            CurPanelName == PANEL_NAME.CHARACTER_PANEL;
                    HideItemProgress();

                    // 通知地图界面 更新星星数量
                    LevelChoicePanelLogic.m_pIns.UpdateMapShow();
                    CameraController.m_pIns.MainPanelRoleSetCamera();
                    CameraController.m_pIns.CharacterPanelRoleResetCamera();
                    Singleton<UpgradeTutorial>.Instance.LevelChoiceTutorial();
                }
                else
                {
                    CameraController.m_pIns.MainPanelRoleSetCamera();
                    CameraController.m_pIns.CharacterPanelRoleResetCamera();
                }

                // These two checks are separate ifs after the chain, so their VIP tips are added
                // on top of the camera setup done in the final else.
                if (_panelName == PANEL_NAME.DAILYLOG_PANEL)
                {
                    PopPackageLogic.m_pIns.ShowCurVipTipInfo(VipBuffType.DailyAward);
                }
                if (_panelName == PANEL_NAME.PKENTERANCEPANEL)
                {
                    PopPackageLogic.m_pIns.ShowCurVipTipInfo(VipBuffType.PkFree);
                }
                
            }
            else
            {
                // Panels that are already hidden are skipped and play no reverse tween.
                if (!kv.Value.gameObject.activeSelf)
                {
                    continue;
                }
                // When MAIN switches to PAUSE, every other active panel, MAIN included, stays on,
                // so the game view remains visible behind the pause panel.
                if (CurPanelName == PANEL_NAME.MAIN_PANEL && _panelName == PANEL_NAME.PAUSE_PANEL)
                {
                    continue;
                }
                // 开始过渡动画
                if (null != panelPosMap[kv.Key])
                {
                    panelPosMap[kv.Key].PlayReverse();
                }
                kv.Value.gameObject.SetActive(false);
            }
        }
    }

    // 重置游戏数据
    private void resetGame()
    {
        // Shared by several transitions that return to menus after a run: it resets game data
        // through the controller and switches the music track.
        GameUIController.m_pIns.ResetGame();
        MusicController.m_pIns.PlayMusicByIndex(6);
    }

    /// <summary>
    /// Pushes the target onto the history and then shows it, so the panel itself becomes the top
    /// entry.
    /// </summary>
    public void BringPanelIn(PANEL_NAME _panelName)
    {
        panelHistoryLst.EnQueue(_panelName);
        BringIn(_panelName);
    }

    // in-game push the panelname into the history queue.
    public void PushPanel(PANEL_NAME _panelName)
    {
        // The history holds return targets. BringLastPanelIn pops the top entry and shows it, so
        // callers push the panel that Back should go to. Pushing the lottery panel also marks the
        // lottery as open until that entry is popped.
        if (_panelName == PANEL_NAME.LOTTERY_PANEL)
        {
            inLottorPanel = true;
            PopPackageLogic.m_pIns.VipLevelInfpLittlePanel.SetActive(false);
        }
        panelHistoryLst.EnQueue(_panelName);
    }

    /// <summary>
    /// Drops the top history entry without showing anything.
    /// </summary>
    public void ExPanel()
    {
        panelHistoryLst.ExQueue();
    }

    /// <summary>
    /// Back handler. It first cleans up according to CurPanelName. Some branches return early to
    /// show an exit or give-up prompt or to block Back. Otherwise it falls through to pop the
    /// history and show the popped panel. On MAIN it opens the pause panel and still falls through,
    /// so the popped entry is what BringIn shows at the end.
    /// </summary>
    public void BringLastPanelIn()
    {
        // 如果在主界面 触发Pause事件
        if (CurPanelName == PANEL_NAME.MAIN_PANEL)
        {
            // Pausing is refused before the game has truly started, during the boss animation,
            // while the lottery is open, during a tutorial, or when the level boss forbids it.
            if (!CameraFocus.GameStartTruly || CameraFocus.BossAnimStart
                || inLottorPanel 
                || Singleton<TutorialControl>.Instance.IsTutorialEnable || LevelBossManager.Instance.BanGamePause)
            {
                return;
            }
            // Each mode resets its own runtime state before pausing: slipping in PK or level mode,
            // otherwise the current boss's time scale.
            if (PKRunningLogic.m_pIns.BeInPKModel)
            {
                RoleControl.m_pIns.ResetSlip();
            }
            else if (Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                RoleControl.m_pIns.ResetSlip();
            }
            else if (BossLogicManager.m_pIns.CurBossLogic != null)
            {
                BossLogicManager.m_pIns.CurBossLogic.ResetTimeScale();
            }

            if (Singleton<LevelTargetManager>.Instance.IsInLevelModel)
            {
                // The pause panel is created on the first pause and reused afterwards, because
                // RegistPanel does nothing for a key it already has.
                RegistPanel(PANEL_NAME.LEVELPAUSE_PANEL, "LevelPausePanel");
                // 注册的panel在实例化时为隐藏状态，需要重新激活
                ExMethod.GetValueByKey<PANEL_NAME, BaseWin>(panelMap, PANEL_NAME.LEVELPAUSE_PANEL, null).gameObject.SetActive(true);
                LevelPausePanelLogic.m_pIns.InitShow();
            }
            else
            {
                RegistPanel(PANEL_NAME.PAUSE_PANEL, "PausePanel");
                // 注册的panel在实例化时为隐藏状态，需要重新激活
                ExMethod.GetValueByKey<PANEL_NAME, BaseWin>(panelMap, PANEL_NAME.PAUSE_PANEL, null).gameObject.SetActive(true);
            }
            // Pauses the item timer display, while HideItemProgress resets it.
            PauseItemProgress(false);

            // When this channel flag is set, payInfo is cast to PayThreeNet to show its pause
            // screen. The cast throws if payInfo is of another type.
            if (GameRunningData.m_pIns.m_bIsBaiduChannel)
            {
                PayThreeNet payThreeNet = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
                payThreeNet.ShowBaiduPause();
            }
            
        }
        else if (CurPanelName == PANEL_NAME.INIT_PANEL)
        {
            
            // Back on the start panel asks about exiting the game and leaves the history
            // untouched.
            InitPanelLogic.m_pIns.Invoke_ShowExitGameTip();
            return;
        }
        else if (CurPanelName == PANEL_NAME.CHARACTER_PANEL)
        {
            CharacterManager.m_pIns.HideAll();
        }
        else if (CurPanelName == PANEL_NAME.PAUSE_PANEL)
        {
            // In QinZi mode, Back from pause exits through the QinZi panel logic and does not
            // navigate here.
            if (QinZiLogic.m_pIns.IsInQinZiMode)
            {
                QinZiPanelLogic.m_pIns.ExitInPlayQinZiGame();
                SoundController.m_pIns.PlaySoundByName("Button");
                return;
            }
            // After leaving a QinZi game, two history entries are dropped, or three when
            // CurrentGameNum is 2, before the common pop below.
            if (QinZiPanelLogic.m_pIns.QinZiExitFromGame)
            {
                panelHistoryLst.ExQueue();
                panelHistoryLst.ExQueue();
                if (QinZiLogic.m_pIns.CurrentGameNum == 2)
                {
                    panelHistoryLst.ExQueue();
                }
                QinZiPanelLogic.m_pIns.QinZiExitFromGame = false;
                resetGame();
            }
            // In PK mode, the first Back shows the in-game exit popup. Only once
            // HaveShowExitInGame is set does Back go on to end the game.
            if (PKRunningLogic.m_pIns.BeInPKModel && !PKEntrancePanelLogic.m_pIns.HaveShowExitInGame)
            {
                PKEntrancePanelLogic.m_pIns.ShowExitInGamePop();
                return;
            }
            GameRunningData.m_pIns.m_BIsAnswerRound = false;
            MBSystem.m_pIns.Reset();
            // 隐藏计时
            HideItemProgress();
            BossViewLogic.m_pIns.HideHP();
            CameraController.m_pIns.MainPanelRoleResetCamera();
            GameEndOpenUI();
            GameUIController.m_pIns.EndGame();
            // PK pause exit drops one more entry and hands over to the give-up flow, returning
            // without the common pop, so that flow decides the next panel.
            if (PKRunningLogic.m_pIns.BeInPKModel)
            {
                CameraController.m_pIns.CharacterPanelRoleResetCamera();
                PKProgressbar.m_pIns.ResetProgress();
                resetGame();
                panelHistoryLst.ExQueue();
                PKEntrancePanelLogic.m_pIns.Invoke_ArchivePopGiveUp();
                return;
            }
        }
        else if (CurPanelName == PANEL_NAME.LEVELPAUSE_PANEL)
        {
            // Leaving a level pause always ends and resets the run, then falls through to the
            // common pop.
            GameRunningData.m_pIns.m_BIsAnswerRound = false;
            MBSystem.m_pIns.Reset();
            // 隐藏计时
            HideItemProgress();
            BossViewLogic.m_pIns.HideHP();
            CameraController.m_pIns.MainPanelRoleResetCamera();
            GameEndOpenUI();
            GameUIController.m_pIns.EndGame();
            resetGame();
        }
        else if (CurPanelName == PANEL_NAME.FINISH_PANEL)
        {
            // Same QinZi handling as the pause branch, except that the game is not reset here.
            if (QinZiLogic.m_pIns.IsInQinZiMode)
            {
                QinZiPanelLogic.m_pIns.ExitInPlayQinZiGame();
                return;
            }
            if (QinZiPanelLogic.m_pIns.QinZiExitFromGame)
            {
                panelHistoryLst.ExQueue();
                panelHistoryLst.ExQueue();
                if (QinZiLogic.m_pIns.CurrentGameNum == 2)
                {
                    panelHistoryLst.ExQueue();
                }
                QinZiPanelLogic.m_pIns.QinZiExitFromGame = false;

            }
            FinishPanelLogic.m_pIns.StopSpecialEffect();
        }
        else if (CurPanelName == PANEL_NAME.UPGRADE_PANEL)
        {
            // Restores the character model and removes the level-up effect before leaving the
            // upgrade panel.
            CharacterManager.m_pIns.ResetModel();
            UpgradePanelLogic.m_pIns.DestroyLevelUpEff();
        }
        else if (CurPanelName == PANEL_NAME.POWERUPS_PANEL)
        {
            //对360登录账号进行逻辑处理
            if (LayoutManager4360SDK.m_pIns.Is360LoginState)
                return;
        }
        else if (CurPanelName == PANEL_NAME.QINZI_PANEL)
        {
            // Leaving QinZi drops three entries, plus a fourth unless CurrentGameNum is 1. If
            // QinZi was entered from the level side, CHARACTER and then CHOICELEVEL are pushed
            // back, so the common pop shows CHOICELEVEL and leaves CHARACTER as the next Back
            // target.
            panelHistoryLst.ExQueue();
            panelHistoryLst.ExQueue();
            panelHistoryLst.ExQueue();
            if (QinZiLogic.m_pIns.CurrentGameNum == 1)
            {
            }
            else
            {
                
                panelHistoryLst.ExQueue();
                if (QinZiPanelLogic.m_pIns.LevelSeeQinZi)
                {//关卡外面进入亲子游戏时
                    PushPanel(PANEL_NAME.CHARACTER_PANEL);
                    PushPanel(PANEL_NAME.CHOICELEVEL_PANEL);
                    QinZiPanelLogic.m_pIns.LevelSeeQinZi = false;
                }
                QinZiPanelLogic.m_pIns.ExitQinZiReset();
                
            }
            QinZiLogic.m_pIns.IsInQinZiMode = false;
        }
        else if (CurPanelName == PANEL_NAME.QINZIRESULT_PANEL)
        {
            QinZiPanelLogic.m_pIns.ExitQinZiReset();;
        }
        else if (CurPanelName == PANEL_NAME.PKTREEVIEWPANEL)
        {
            // The first Back on the PK tree shows the exit popup and stops. Once it has been
            // shown, two history entries are dropped before the common pop.
            if (!PKEntrancePanelLogic.m_pIns.HaveShowExit)
            {
                PKEntrancePanelLogic.m_pIns.ShowExitPKPop();
                return;
            }
            panelHistoryLst.ExQueue();
            panelHistoryLst.ExQueue();
        }
        else if (CurPanelName == PANEL_NAME.PKLOSEORGIVEUPPANEL)
        {
            // Leaving the PK lose or give-up panel accepts the award, resets PK state and drops
            // two entries.
            PKLoseOrGiveUpPanelLogic.m_pIns.AcceptAward();
            PKEntrancePanelLogic.m_pIns.PKReset();
            panelHistoryLst.ExQueue();
            panelHistoryLst.ExQueue();
        }
        else if (CurPanelName == PANEL_NAME.PKENTERANCEPANEL)
        {
            PKEntrancePanelLogic.m_pIns.PKReset();
            PKLogic.m_pIns.NPCReset(false);
        }
        else if (CurPanelName == PANEL_NAME.RANKDETAIL_PANEL)
        {
            CharacterManager.m_pIns.ResetModel();
        }
        


        // An empty history yields INIT_PANEL, so Back always lands somewhere.
        PANEL_NAME lastPanel = panelHistoryLst.ExQueue();
        
        BringIn(lastPanel);
        SoundController.m_pIns.PlaySoundByName("Button");
        // BringIn has already updated CurPanelName, so this checks the newly shown panel.
        if (CurPanelName == PANEL_NAME.MAIL_PANEL)
        {
            MailViewManager.m_pIns.RefreshShow();
        }
    }

    /// <summary>
    /// Shows a panel without touching the history. CurPanelName is updated only after bringInPanel,
    /// which lets that method compare against the previous panel.
    /// </summary>
    public void BringIn(PANEL_NAME _panelName)
    {
        bringInPanel(_panelName);
        CurPanelName = _panelName;
    }

    /// <summary>
    /// Makes INIT_PANEL both the shown panel and the bottom history entry.
    /// </summary>
    private void initPanel()
    {
        BringPanelIn(PANEL_NAME.INIT_PANEL);
    }

    #endregion
    #region LayoutChange

    /// <summary>
    /// 在游戏开始时 关闭没用的界面-这样包括游戏开始时的动画播放次数会减少
    /// </summary>
    public void StartGameCloseOtherPanel()
    {
        // Hides every mapped panel except MAIN, plus the large background character and the
        // background itself. It is also called from bringInPanel's MAIN branch, after MAIN has
        // already been activated.
        HenObj.SetActive(false);
        foreach (KeyValuePair<PANEL_NAME, BaseWin> kv in panelMap)
        {
            if (kv.Key != PANEL_NAME.MAIN_PANEL)
            {
                kv.Value.gameObject.SetActive(false);
            }
        }
        BackGround.SetActive(false);
        GameStartCloseUI();
    }

    /// <summary>
    /// 当然与之相反的是：当游戏结束时 打开界面占坑 以便下次赋值时 不用重新载入资源
    /// </summary>
    public void EndGameOpenPanel()
    {
        // Shows the background character and the background again after a run.
        HenObj.SetActive(true);
        BackGround.SetActive(true);
    }

    public void SetBackGround(bool _show)
    {
        BackGround.SetActive(_show);
    }

    public void GameStartCloseUI()
    {
    }

    /// <summary>
    /// Only the background character is shown here. The background is left as it is.
    /// </summary>
    public void GameEndOpenUI()
    {
        HenObj.SetActive(true);
    }

    #endregion
    #endregion
    #region Property

    /// <summary>
    /// 当前面板对象的名称
    /// </summary>
    public PANEL_NAME CurPanelName
    {
        get
        {
            return curPanelName;
        }
        // Writes come only from BringIn here, keeping CurPanelName in step with the panel
        // bringInPanel last showed.
        private set
        {
            curPanelName = value;
        }
    }

    /// <summary>
    /// panel历史栈的格式化输出方法
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Lists the history bottom-first, one panel per line, for debugging.
        return panelHistoryLst.ToString();
    }

    #endregion

    #region Interface Method
    /// <summary>
    /// The background starts hidden. bringInPanel turns it on for panels other than MAIN and PAUSE.
    /// </summary>
    private void Start()
    {
        BackGround.SetActive(false);
    }

    /// <summary>
    /// Must be called from outside after Awake and after panelNameMap is filled. Mapping comes
    /// first because initPanel can only show INIT_PANEL once it is in panelMap.
    /// </summary>
    public void Init()
    {
        initPanelMap();
        initPanel();
    }

    /// <summary>
    /// Escape handling is a priority chain: the first check that matches handles the key and
    /// returns. Later checks, and BringLastPanelIn at the end, only run when every earlier state is
    /// clear.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // These two cache states are cleared on every Escape press, even when a later check
            // blocks navigation.
            if (PopPackageLogic.m_pIns.IsCacheAnimShow)
            {
                PopPackageLogic.m_pIns.ShowRequestCacheAnim(false, false);
            }
            if (PopPackageLogic.m_pIns.IsCaching)
            {
                PopPackageLogic.m_pIns.IsCaching = false;
            }
            if (Singleton<TutorialControl>.Instance.IsTutorialEnable ||  
                Singleton<QuestionLogic>.Instance.BoxAnimPlaying)
            {
                return;
            }

            //增加预热面板答题退出
            if (PreWarAnswerPanelLogic.m_pInstance != null &&
                PreWarAnswerPanelLogic.m_pInstance.PreWarAnsPanel.activeSelf)
            {
                PreWarAnswerPanelLogic.m_pInstance.AnswerQuit();
                return;
            }

            if (PayManager.m_pIns.purchaseSuccess)
            {
                return;
            }
            // On a pause panel, Back resumes the game instead of navigating the history.
            if (CurPanelName == PANEL_NAME.PAUSE_PANEL)
            {
                PausePanelLogic.m_pIns.Invoke_BackToGame();
                return;
            }
            if (CurPanelName == PANEL_NAME.LEVELPAUSE_PANEL)
            {
                LevelPausePanelLogic.m_pIns.Invoke_BackToGame();
                return;
            }


            // Back is ignored on the QinZi result panel.
            if (CurPanelName == PANEL_NAME.QINZIRESULT_PANEL)
            {
                return;
            }

            // 当处于亲子面板时 则退出亲子游戏
            if (CurPanelName == PANEL_NAME.QINZI_PANEL)
            {
                QinZiPanelLogic.m_pIns.Invoke_QinZiReturnBtn();
                return;
            }

            // 打开新手引导的跳转面板 而人物还在Rank面板 退出时需要把选中人物 整为初始值
            if (CurPanelName == PANEL_NAME.RANK_PANEL)
            {
                // Resets the selected model, then continues down the chain without returning.
                RankPanelLogic.m_pIns.ResetModelAbout();
            }

            // 为了避免在PK模式中狂点后退键走乱逻辑，pk开始后主动屏蔽掉后退键
            if (CurPanelName == PANEL_NAME.PKCONTRASTPANEL)
            {
                return;
            }
            else if (CurPanelName == PANEL_NAME.PKTREEVIEWPANEL)
            {
                if (!PKEntrancePanelLogic.m_pIns.HaveShowExit)
                {
                    PKEntrancePanelLogic.m_pIns.ShowExitPKPop();
                }
                return;
            }
            //处于抽奖中禁止返回
            if (CurPanelName == PANEL_NAME.LOTTERY_PANEL)
            {
                return;
            }
            // 缓存面板特殊处理
            if (QuestionPanelLogic.m_pIns != null && 
                QuestionPanelLogic.m_pIns.CurQuestionState == QuestionState.ANSWER)
            {
                // Answers the question panel and then continues down the chain, so Back can also
                // navigate in the same press.
                QuestionPanelLogic.m_pIns.Invoke_ReturnYesForUILogic();
            }
            //如果商店大礼包面板处于打开状态
            if (MainPanelLogic.m_pIns.buyItem)
            {
                MainPanelLogic.m_pIns.Invoke_ReturnFromShop();
                return;
            }
            if (FinishPanelLogic.m_pIns.HideHighScoreShareTip())
            {
                return;
            }
            if (PopPackageLogic.m_pIns.IsShowPKIF)
            {
                PopPackageLogic.m_pIns.Invoke_CloseIconFacePackage();
                return;
            }
            // havePackageShow is set when any popup package parent is active. It is cleared only
            // in CloseAllPackage.
            foreach (GameObject packgeParentObj in PopPackageLogic.m_pIns.AllPackageParObjLst)
            {
                if (packgeParentObj.gameObject.activeSelf)
                {
                    havePackageShow = true;
                    //退出奇葩框框
                    if (QuestionPanelLogic.m_pIns != null)
                    {
                        QuestionPanelLogic.m_pIns.BuyQuesChance = false;
                    }
                    break;    
                }
            }
            // 如果主界面有其他弹出礼包界面 则关闭其他弹出面板
            if (havePackageShow)
            {
                CloseAllPackage();
                return;
            }
            // 关闭复活面板
            if (GameUIController.m_pIns.haveShowResurrect)
            {
                MainPanelLogic.m_pIns.Invoke_ResurrectNoReturn();
                return;
            }
            // While a PK lottery result is pending, Back is ignored.
            if (null != PKLotteryPanel.m_pIns)
            {
                // 在抽奖等待结果的界面  不允许返回
                if (!PKLotteryPanel.m_pIns.CanClick)
                {
                    return ;
                }
            }
            // 排行模式结算界面 不允许返回
            if (Singleton<PrixLogic>.Instance.IsInRankModel && CurPanelName == PANEL_NAME.FINISH_PANEL)
            {
                return;
            }
            
            if (GameUIController.m_pIns.OpenNewVersionTip)
            {
                return;
            }
            // Reached only when no modal state has consumed the key.
            BringLastPanelIn();
        }
    }

    /// <summary>
    /// Close all packages.
    /// </summary>
    private void CloseAllPackage()
    {
        // Hides every popup package, clears the unlock purchase flag and resets havePackageShow,
        // so the next Escape can navigate again.
        foreach (GameObject packgeParentObj in PopPackageLogic.m_pIns.AllPackageParObjLst)
        {
            packgeParentObj.SetActive(false);
        }
        // 如果IAP解锁买过就取消
        UnLockCharacterWin.m_pInstance.buyRoleIAP = false;
        havePackageShow = false;
    }
    
    /// <summary>
    /// 弹出排行榜的示意界面
    /// </summary>
    public void Invoke_BringInRankLstPanel()
    {
        // Shows the rank list without recording it, then pushes INIT_PANEL so that Back returns to
        // the start panel.
        m_pIns.BringIn(PANEL_NAME.RANKLST_PANEL);
        m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
    }
    // 隐藏计时
    public void HideItemProgress()
    {
        // Both progress helpers do nothing when ProgressManager has no instance yet.
        if (null != ProgressManager.m_pIns)
        {
            ProgressManager.m_pIns.Reset();
        }
    }
    public void PauseItemProgress(bool _show)
    {
        if (null != ProgressManager.m_pIns)
        {
            ProgressManager.m_pIns.Show(_show);
        }
    }
    #endregion
}
/// <summary>
/// ui全局panel历史管理队列
/// </summary>
public class PanelHistoryLst
{
    #region Member Variable
    /// <summary>
    /// panel历史记录
    /// </summary>
    private List<PANEL_NAME> panelHistory;
    #endregion

    #region Constructor
    /// <summary>
    /// panel历史记录栈初始化
    /// </summary>
    public PanelHistoryLst()
    {
        panelHistory = new List<PANEL_NAME>();
    }
    #endregion

    #region Other Method
    /// <summary>
    /// 将panelName push到队列的首端
    /// </summary>
    /// <param name="_panelName">panel名称</param>
    public void EnQueue(PANEL_NAME _panelName)
    {
        // Keeps each name unique and moves a re-pushed name to the top. For example, with [INIT,
        // CHARACTER, MAIN], EnQueue(CHARACTER) gives [INIT, MAIN, CHARACTER].
        if (panelHistory.Contains(_panelName))
        {
            panelHistory.Remove(_panelName);
        }
        panelHistory.Add(_panelName);
    }

    /// <summary>
    /// 从队列首端弹出panel名称
    /// </summary>
    /// <returns></returns>
    public PANEL_NAME ExQueue()
    {
        // Pops the last element. An empty history returns INIT_PANEL and changes nothing.
        if (panelHistory.Count > 0)
        {
            PANEL_NAME flashBack = panelHistory[panelHistory.Count - 1];

            // Popping the lottery entry clears UILogic's lottery flag, so Back can pause the game
            // again.
            if (flashBack == PANEL_NAME.LOTTERY_PANEL)
            {
                UILogic.m_pIns.inLottorPanel = false;
            }

            // Remove deletes the first match, and because EnQueue keeps names unique, that match
            // is the last element.
            panelHistory.Remove(flashBack);

            return flashBack;
        }
        else
        {
            return PANEL_NAME.INIT_PANEL;
        }
    }

    /// <summary>
    /// 获取队列首端的panel名称
    /// </summary>
    /// <returns></returns>
    public PANEL_NAME GetLastPanel()
    {
        // Peeks at the top entry without removing it, with the same INIT_PANEL fallback as
        // ExQueue.
        if (panelHistory.Count > 0)
        {
            PANEL_NAME flashBack = panelHistory[panelHistory.Count - 1];
            return flashBack;
        }
        else
        {
            return PANEL_NAME.INIT_PANEL;
        }
    }

    /// <summary>
    /// 注销panel后将历史对应记录删除
    /// </summary>
    /// <param name="_panelName"></param>
    public void UnRegistPanel(PANEL_NAME _panelName)
    {
        // Called by UILogic.UnRegistPanel so that Back never returns to a destroyed panel.
        if (panelHistory.Contains(_panelName))
        {
            panelHistory.Remove(_panelName);
        }
    }

    /// <summary>
    /// 历史记录栈的格式化输出
    /// </summary>
    /// <returns>可用于打印的历史记录栈内容</returns>
    public override string ToString()
    {
        // Entries are listed from oldest to newest, each followed by a newline. An empty history
        // gives an empty string.
        string str = string.Empty;
        for (int i = 0; i < panelHistory.Count; i++)
        {
            str += panelHistory[i] + "\n";
        }
        return str;
    }
    #endregion
}
