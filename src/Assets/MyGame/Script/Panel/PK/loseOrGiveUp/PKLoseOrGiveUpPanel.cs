/*
 * Result panel after losing (_fail true) or giving up, which lists three award rows and a replay
 * cost. InitShow saves the tournament awards as what AcceptAward will grant. It works out the
 * reached turn from the history, fills icon and label rows from "type:count" strings, and shifts
 * each row's first icon when the row is not full. Invoke_RestartPK grants those awards, clears the
 * run and returns to the entrance. Invoke_RestartThisTurn pays againCost, resets the NPC and sends
 * the player to character selection for the same turn.
 */
using UnityEngine;
//*********************************************
//功能：失败后选择是否放弃获奖界面
//*********************************************
using GameLogicNew.ItemLogic;
using System;

public class PKLoseOrGiveUpPanelLogic : BaseWin 
{
    public static PKLoseOrGiveUpPanelLogic m_pIns = null;

	void Awake()
	{
		m_pIns = this;
	}

	public UISprite TitleTex;
	public UILabel AchievementTxt;
    
    public UISprite[] TournamentAwardIcon;
    public UILabel[] TournamentAwardTxt;

	public UISprite[] ThisGameAwardIcon;
	public UILabel[] ThisGameAwardTxt;

    public UISprite[] ChampionAwardIcon;
    public UILabel[] ChampionAwardTxt;

	public UISprite AgainCostIcon;
	public UILabel AgainCostTxt;
    
	/// <summary>
	/// Saved by InitShow and granted by AcceptAward.
	/// </summary>
	private string[] couldAcceptAward;

    /// <summary>
    /// The first icon sits at TWOAWARDPOS when a row is full and moves right to ONEAWARDPOS when a
    /// slot is hidden.
    /// </summary>
    private static Vector3 TWOAWARDPOS = new Vector3(-112f,-79f,0f);
    private static Vector3 ONEAWARDPOS = new Vector3(-37f,-79f,0f);
	private CurrencyTypeValuePair againCost;

    public void InitShow(bool _fail, string[] _tourAward, string[] _thisAward, string[] _chamAward)
    {
        couldAcceptAward = _tourAward;

		if (_fail)
		{
			TitleTex.SetAtlas(ATLAS_TYPE.MAIN_ATLAS);
			TitleTex.spriteName = "Text_Resurrection man";
			TitleTex.width = 240;
			TitleTex.height = 58;
		}
		else
		{
			TitleTex.SetAtlas(ATLAS_TYPE.TUTORIAL_ATLAS);
			TitleTex.spriteName = "Text_Give Up";
			TitleTex.width = 212;
			TitleTex.height = 64;
		}
        string achieveText = string.Empty;
        int _turn = 0;
        // A won current turn counts as reaching the next one, e.g. TurnID 2 recorded as a success
        // gives _turn 1; turns outside 1 to 4 leave the achievement text empty.
        if (PKLogic.m_pIns.PKHistoryInfo.HistoryMap[PKRunningLogic.m_pIns.TurnID].Success)
        {
            _turn = PKRunningLogic.m_pIns.TurnID - 1;
        }
        else
        {
            _turn = PKRunningLogic.m_pIns.TurnID;
        }
        switch (_turn)
        {
            case 1:
                achieveText = "亚军";
                break;
            case 2:
                achieveText = "4强";
                break;
            case 3:
                achieveText = "8强";
                break;
            case 4:
                achieveText = "16强";
                break;
        }
        AchievementTxt.SetText(achieveText);

        TournamentAwardIcon[0].transform.localPosition = TWOAWARDPOS;
        int i = 0;
        // Each entry is "type:count" and is shown as "X" plus the count; filling stops at the
        // first empty string, so any later entries are ignored.
        for (; i < _tourAward.Length; i++)
        {
            if (_tourAward[i] != string.Empty)
            {
                TournamentAwardIcon[i].gameObject.SetActive(true);
                TournamentAwardTxt[i].gameObject.SetActive(true);
                string[] _ar = _tourAward[i].Split(':');
                MailAwardIconTools.m_pIns.SetSprite(ref TournamentAwardIcon[i], _ar[0].Convert2EnumType<ChipType>(), ATTACHICON_TYPE.MAIN);
                TournamentAwardTxt[i].SetText("X" + _ar[1]);
            }
            else
            {
                break;
            }
        }
        // Only the slot directly after the last filled one is hidden. For a two-entry array with
        // an empty second entry, slot 1 is hidden and the first icon moves to ONEAWARDPOS; a full
        // row keeps TWOAWARDPOS.
        if (i < TournamentAwardIcon.Length)
        {
            TournamentAwardIcon[i].gameObject.SetActive(false);
            TournamentAwardTxt[i].gameObject.SetActive(false);
            TournamentAwardIcon[0].transform.localPosition = ONEAWARDPOS;
        }
		ThisGameAwardIcon[0].transform.localPosition = TWOAWARDPOS;
		int j = 0;
		for (; j < _thisAward.Length; j++)
		{
			if (_thisAward[j] != string.Empty)
			{
				ThisGameAwardIcon[j].gameObject.SetActive(true);
				ThisGameAwardTxt[j].gameObject.SetActive(true);
				string[] _ar = _thisAward[j].Split(':');
                MailAwardIconTools.m_pIns.SetSprite(ref ThisGameAwardIcon[j], _ar[0].Convert2EnumType<ChipType>(), ATTACHICON_TYPE.MAIN);
                ThisGameAwardTxt[j].SetText("X" + _ar[1]);
			}
			else
			{
				break;
			}
		}
		if (j < ThisGameAwardIcon.Length)
		{
			ThisGameAwardIcon[j].gameObject.SetActive(false);
			ThisGameAwardTxt[j].gameObject.SetActive(false);
			ThisGameAwardIcon[0].transform.localPosition = ONEAWARDPOS;
		}
        // The champion row uses the same two positions raised by 30 units.
        ChampionAwardIcon[0].transform.localPosition = TWOAWARDPOS + new Vector3(0f, 30f, 0f);
		int k = 0;
        for (; k < _chamAward.Length; k++)
		{
			if (_chamAward[k] != string.Empty)
			{
				ChampionAwardIcon[k].gameObject.SetActive(true);
                ChampionAwardTxt[k].gameObject.SetActive(true);
				string[] _ar = _chamAward[k].Split(':');
                MailAwardIconTools.m_pIns.SetSprite(ref ChampionAwardIcon[k], _ar[0].Convert2EnumType<ChipType>(), ATTACHICON_TYPE.MAIN);
                ChampionAwardTxt[k].SetText("X" + _ar[1]);
			}
			else
			{
				break;
			}
		}
        if (k < ChampionAwardIcon.Length)
        {
            ChampionAwardIcon[k].gameObject.SetActive(false);
            ChampionAwardTxt[k].gameObject.SetActive(false);
            ChampionAwardIcon[0].transform.localPosition = ONEAWARDPOS + new Vector3(0f, 30f, 0f);
        }

        // The replay cost uses the derived _turn, not the raw TurnID.
        againCost = PKLogic.m_pIns.GetReplayCostFee(PKRunningLogic.m_pIns.CurModelID, _turn);
		string name = IconTool.GetIconName(againCost.CurrencyType);
		AgainCostIcon.spriteName = name;
		AgainCostTxt.SetText(againCost.CurrencyValue.ToString());
    }

	/// <summary>
	/// 根据图标名返回应显示的图片大小
	/// </summary>
	/// <param name="_iconName">Icon name.</param>
    private Vector2 getIconSize(string _iconName)
    {
		if (_iconName.StartsWith("Fragment_"))
		{
			return new Vector2(59f, 62f);
		}
		else if (_iconName.Equals("Icon_Gold"))
		{
			return new Vector2(53f, 58f);
		}
        else if (_iconName.Equals("Icon_Candy"))
        {
            return new Vector2(46f, 60f);
        }
		else
		{
			return new Vector2(59f, 62f);
		}
    }

    public void Invoke_RestartPK()
    {
        AcceptAward();
        PKEntrancePanelLogic.m_pIns.Init();
        UILogic.m_pIns.BringIn(PANEL_NAME.PKENTERANCEPANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.INIT_PANEL);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void AcceptAward()
    {
        // The room is closed using CurModelID before the progress is marked finished; the history
        // is cleared only after the saved awards have been granted.
        PKLogic.m_pIns.NPCReset(false);
        PKEntrancePanelLogic.m_pIns.RoomInfo[PKLogic.m_pIns.PKProgressInfoObj.CurModelID - 1].CloseThisModel();
        PKLogic.m_pIns.PKProgressInfoObj.SetFinish();
        PKLogic.m_pIns.AcceptAwards(couldAcceptAward);
        PKLogic.m_pIns.PKHistoryInfo.ClearHistoryRecord();
    }

	public void Invoke_RestartThisTurn()
	{
		if (GameRunningData.m_pIns.CurrencyInfoMap.IsCurrencyEnough(againCost))
		{
			GameRunningData.m_pIns.CurrencyInfoMap.UseCurrency(againCost);
			SoundController.m_pIns.PlaySoundByName("GetProp");
			PKLogic.m_pIns.NPCReset(true);
			UILogic.m_pIns.RegistPanel(PANEL_NAME.PKTREEVIEWPANEL, "PKTreeViewPanel");
            PKTreeViewPanelLogic.m_pIns.Init(false);
            
            // Preselects the theme's recommended role on the character panel.
            CharacterPanelLogic.m_pIns.PreSeeRoleType = PKLogic.m_pIns.GetThemeInfo(PKRunningLogic.m_pIns.ThemeID).RecommendRole;
            UILogic.m_pIns.BringIn(PANEL_NAME.CHARACTER_PANEL);
			UILogic.m_pIns.PushPanel(PANEL_NAME.PKTREEVIEWPANEL);
            // The analytics event is sent only when the replay was paid in gems.
            if (againCost.CurrencyType.Equals(CURRENCY_TYPE.GEM))
            {
                CollectInfoManager.instance.OnUseItem("棒棒糖", againCost.CurrencyValue.ToString(),"pk重置比赛", (1).ToString() + "");
            }
		}
		else
		{
			MyDebug.LogError("Currency Not Enough To Pay Play Again");
			SoundController.m_pIns.PlaySoundByName("Button");
		}
	}
}
