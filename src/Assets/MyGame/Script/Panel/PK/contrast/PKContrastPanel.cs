/*
 * Shows the end-of-round PK comparison between the player and the NPC, decides who won and drives
 * what follows. InitShow picks a (player, NPC) number pair for the running theme from a lookup
 * table built on first use, uses distance instead when those numbers tie in a non-distance theme,
 * then fills the two ContrastItem views and plays the result models, sounds, fireworks and
 * retry-cost display. Invoke_Continue then either advances the countdown of turns or opens the
 * lose/give-up panel. Invoke_RestartThisTurn spends the againCost that InitShow stores on a loss.
 * The firework coroutines share waitTime to stagger their delays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogicNew.ItemLogic;
//*********************************************
//功能：对比界面
//*********************************************
public class PKContrastPanelLogic : BaseWin 
{
	/// <summary>
	/// Assigned in Awake, so it stays null until this panel has been created.
	/// </summary>
	public static PKContrastPanelLogic m_pIns = null;
	void Awake()
	{
		m_pIns = this;
	}

	private bool playerWin;
	public GameObject AgainBtn;
	public UISprite AgainCostIcon;
	public UILabel AgainCostTxt;
    public ContrastItem PlayerItem;
    public ContrastItem NPCItem;
    public Animation PKContrastAnim1;
	/// <summary>
	/// Filled only on the losing path of InitShow and then paid by Invoke_RestartThisTurn.
	/// </summary>
	private CurrencyTypeValuePair againCost;

    /// <summary>
    /// 对比数据字典
    /// </summary>
    private IDictionary<int, System.Func<PKCurNPC, KeyValuePair<int, int>>> map;

    /// <summary>
    /// Matches the five keys (1 to 5) in EffectPositionMap, one firework per key.
    /// </summary>
    private static int effectNumber = 5;
    //实例化球时的延时
    private float waitTime = 0f;

    /// <summary>
    /// Offsets added to the panel's own local position, one per firework index.
    /// </summary>
    private static IDictionary<int, Vector3> EffectPositionMap = new Dictionary<int, Vector3>(){
        {1, new Vector3(0f, 248f, 0f)},
        {2, new Vector3(-146f, 189f, 0f)},
        {3, new Vector3(79f, 318f, 0f)},
        {4, new Vector3(-140f, 318f, 0f)},
        {5, new Vector3(180f, 150f, 0f)}
    };


    public void InitShow(PKEND_TYPE _endType)
    {
        // Built once and keyed by theme ID; each entry returns (player value, NPC value): 1
        // distance, 2 coins, 3 fruit, 4 number items, 5 monster kills. A theme ID outside 1 to 5
        // makes the lookup below throw KeyNotFoundException.
        if (null == map)
        {
            map = new Dictionary<int, System.Func<PKCurNPC, KeyValuePair<int, int>>>() { 
                {1, _npc => new KeyValuePair<int,int>((int)FinishPanelLogic.m_pIns.TotalDistance, (int)_npc.CurStatisticsInfo.Length)}, 
                {2, _npc => new KeyValuePair<int,int>(FinishPanelLogic.m_pIns.TotalCoin, _npc.CurStatisticsInfo.Gold)},
                {3, _npc => new KeyValuePair<int,int>(StudyItemTool.GetCollectedFruitNum(GameRunningData.m_pIns.CollectionManager.RunningCollectionMap), StudyItemTool.GetCollectedFruitNum(_npc.CurCollectionInfo.CollectionMap))},
                {4, _npc => new KeyValuePair<int,int>(StudyItemTool.GetCollectedNumerNum(GameRunningData.m_pIns.CollectionManager.RunningCollectionMap), StudyItemTool.GetCollectedNumerNum(_npc.CurCollectionInfo.CollectionMap))},
                {5, _npc => new KeyValuePair<int,int>(FinishPanelLogic.m_pIns.TotalMonster, _npc.CurStatisticsInfo.MonsterKill)}
            };
        }

        // Becomes true only when the displayed numbers are the distance fallback rather than the
        // theme's own statistic.
        bool isGeneric = false;
        PKCurNPC curNPC = PKLogic.m_pIns.CurNPCMap[PKLogic.m_pIns.NPCType];
        var p = map[PKRunningLogic.m_pIns.ThemeID](curNPC);
        int PlayerNum = p.Key;
        int NPCNum = p.Value;

        // When death decides the match and the round ended by a death, the survivor wins whatever
        // the numbers are; the extra true tells both items this case applies.
        if (PKLogic.m_pIns.DeathIsDefeat && (_endType == PKEND_TYPE.PlayerDeath || _endType == PKEND_TYPE.NPCDeath))
        {
            playerWin = _endType == PKEND_TYPE.NPCDeath;
            PlayerItem.Init(playerWin, PlayerNum, GameRunningData.m_pIns.CurHeroType, isGeneric, true);
            NPCItem.Init(!playerWin, NPCNum, (int)PKLogic.m_pIns.NPCType, isGeneric, true);            
        }
        else
        {
            // A tie in a non-distance theme is settled by distance, e.g. coins 120 vs 120,
            // distances 900 vs 850, so the player wins and both items show the distance numbers
            // with isGeneric set.
            if (PlayerNum == NPCNum && (PKRunningLogic.m_pIns.ThemeID != (int)GameRunningData.PK_BATTLE_TYPE.PK_DISTANCE))
            {
                p = map[1](curNPC);
                isGeneric = true;
                PlayerNum = p.Key;
                NPCNum = p.Value;
            }
            // Uses >=, so a tie that is still left gives the win to the player.
            playerWin = PlayerNum >= NPCNum;
            PlayerItem.Init(playerWin, PlayerNum, GameRunningData.m_pIns.CurHeroType, isGeneric);
            NPCItem.Init(!playerWin, NPCNum, (int)PKLogic.m_pIns.NPCType, isGeneric);
        }

		if (playerWin)
		{
			// Only a win is recorded in the history here; a loss leaves the history entry
			// unchanged.
			PKLogic.m_pIns.PKHistoryInfo.FinishPK(true);
		}

		int NPCType = (int)PKLogic.m_pIns.NPCType;
		// Takes the player's role from the history entry of the current turn; the -1 below turns
		// both role types into zero-based model indices.
		int PlayerType = PKLogic.m_pIns.PKHistoryInfo.HistoryMap[PKRunningLogic.m_pIns.TurnID].RoleType;
		QinZiResultPanelLogic.m_pIns.QinZiShowModel(PlayerType - 1, NPCType - 1);
		if (playerWin)
		{

			// The winner's sound plays together with the loser's animation; the last argument
			// flags a mirror match with the same role type.
			QinZiResultPanelLogic.m_pIns.PlaySound(true, PlayerType - 1, PlayerType == NPCType);
			QinZiResultPanelLogic.m_pIns.FailPlayAnim(true, NPCType - 1, PlayerType == NPCType);
		}
		else
		{
			// Random.Range with int arguments excludes the upper bound, so this picks "Failure1"
			// or "Failure2".
			int PkAudioIndex = Random.Range(1, 3);
			RoleRunLogic.m_pIns.PlayHeroSound("Failure" + PkAudioIndex);
			QinZiResultPanelLogic.m_pIns.PlaySound(false, NPCType - 1, PlayerType == NPCType);
			QinZiResultPanelLogic.m_pIns.FailPlayAnim(false, PlayerType - 1, PlayerType == NPCType);
		}

        //放烟花
        showPKWinEffect(playerWin);

		// The retry button and its cost are shown only after a loss.
		AgainBtn.SetActive(!playerWin);

        if (!playerWin)
        {
			againCost = PKLogic.m_pIns.GetReplayCostFee(PKRunningLogic.m_pIns.CurModelID, PKRunningLogic.m_pIns.TurnID);
			string name = IconTool.GetIconName(againCost.CurrencyType);
			AgainCostIcon.spriteName = name;
			// The candy icon is drawn 31 wide; every other currency icon is drawn 40 wide.
			AgainCostIcon.width = name == "Icon_Candy" ? 31:40;
			AgainCostTxt.SetText(againCost.CurrencyValue.ToString());
        }
		PKContrastAnim1.Play();
		#region 闯关奖杯统计
		// A win on turn 3 sends an analytics event named after the model ID; any model ID other
		// than 1 to 3 falls to the University event.
		if (playerWin && PKRunningLogic.m_pIns.TurnID == 3)
		{
			int themeID = PKRunningLogic.m_pIns.CurModelID;
			switch (themeID)
			{
				case 1: // Text_ModelChild
					CollectInfoManager.instance.PKEvent("Child_Second");
					break;
				case 2: // Text_ModelPrimary
					CollectInfoManager.instance.PKEvent("Primary_Second");
					break;
				case 3: // Text_ModelSenior
					CollectInfoManager.instance.PKEvent("Senior_Second");
					break;
				default:
					CollectInfoManager.instance.PKEvent("University_Second");
					break;
			}
		}
		#endregion
	}

	public void Invoke_Continue()
	{
		QinZiResultPanelLogic.m_pIns.ResetPoss();
		// Turn IDs count down, so a win decrements TurnID; reaching 0 skips PKGameSet and opens
		// the tree view with true.
		if (playerWin)
		{
			PKRunningLogic.m_pIns.TurnID--;
			PKLogic.m_pIns.NPCReset(true);
            if (PKRunningLogic.m_pIns.TurnID >= 1)
            {
                RoleControl.m_pIns.PKGameSet();
            }
			UILogic.m_pIns.RegistPanel(PANEL_NAME.PKTREEVIEWPANEL, "PKTreeViewPanel");
			PKTreeViewPanelLogic.m_pIns.Init(PKRunningLogic.m_pIns.TurnID == 0);
			UILogic.m_pIns.BringIn(PANEL_NAME.PKTREEVIEWPANEL);

			SoundController.m_pIns.PlaySoundByName("Button");
		}
		else
		{
			// On a loss, the tournament award (false), this turn's award and the champion award
			// are gathered for the lose/give-up panel.
			string[] tourAward = PKLogic.m_pIns.GetAward(PKRunningLogic.m_pIns.CurModelID, PKRunningLogic.m_pIns.TurnID, false);
			string[] thisAward = PKLogic.m_pIns.GetAward(PKRunningLogic.m_pIns.CurModelID, PKRunningLogic.m_pIns.TurnID, true);
			string[] chamAward = PKLogic.m_pIns.GetAward(PKRunningLogic.m_pIns.CurModelID, (int)Data_Util.TURN_TYPE.CHAMPION, true);
			UILogic.m_pIns.RegistPanel(PANEL_NAME.PKLOSEORGIVEUPPANEL, "PKLoseOrGiveUpPanel");
			PKLoseOrGiveUpPanelLogic.m_pIns.InitShow(true, tourAward, thisAward, chamAward);
			UILogic.m_pIns.BringIn(PANEL_NAME.PKLOSEORGIVEUPPANEL);
		}
	}

	public void Invoke_RestartThisTurn()
	{
		// Needs againCost from the losing path of InitShow; when it cannot be paid, only a log
		// line and a button sound follow.
		if (GameRunningData.m_pIns.CurrencyInfoMap.IsCurrencyEnough(againCost))
		{
			GameRunningData.m_pIns.CurrencyInfoMap.UseCurrency(againCost);
			SoundController.m_pIns.PlaySoundByName("GetProp");
			QinZiResultPanelLogic.m_pIns.ResetPoss();
			PKLogic.m_pIns.NPCReset(true);
			PKTreeViewPanelLogic.m_pIns.Init(false);
			
			UILogic.m_pIns.BringIn(PANEL_NAME.CHARACTER_PANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.PKTREEVIEWPANEL);
		}
		else
		{
			MyDebug.LogError("Currency Not Enough To Pay Play Again");
			SoundController.m_pIns.PlaySoundByName("Button");
		}
	}


    /// <summary>
    /// PK赢时，放烟花
    /// </summary>
    /// <param name="_isUp"></param>
    private void showPKWinEffect(bool _isUp)
    {
        // StartCoroutine runs each coroutine up to its first yield at once, so waitTime grows to
        // 0.8, 1.6, 2.4, 3.2 and 4.0 s for the five fireworks. It is reset to 0 after the last one
        // has read its delay, so the next call starts the sequence again at 0.8 s.
        if (_isUp)
        {
            for (int i = 1; i <= effectNumber; i++)
            {
                StartCoroutine(createPKWinEffect(EffectPositionMap.GetValueByKey(i, Vector3.zero), _isUp));

                if (i == effectNumber)
                {
                    waitTime = 0f;// 让waitTime回归初始值
                }
            }
        }
    }

    /// <summary>
    /// 用协程延时实例化效果
    /// </summary>
    IEnumerator createPKWinEffect(Vector3 _pos, bool _isUp)
    {
        // Adds 0.8 s before the wait is created, so each later coroutine waits longer than the one
        // before.
        waitTime += 0.8f;
        yield return new WaitForSeconds(waitTime);
        GameObject eff = null;
        eff = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SETTLE_SMALL);
        eff.transform.parent = transform;
        if (_isUp)
        {
            eff.transform.localPosition = transform.localPosition + _pos;
        }
        else
        {
            eff.transform.localPosition = transform.localPosition + _pos + new Vector3(0f, -335f, 0f);
        }
		SoundController.m_pIns.PlaySoundByName("FireWork");
		// Each firework removes itself 1.5 s after it appears.
		Destroy(eff, 1.5f);
    }

    IEnumerator EffectWait()
    {
        yield return new WaitForSeconds(0.8f);
    }
}
