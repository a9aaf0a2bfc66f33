/*
 * Drives the PK bracket-tree panel. SetAndInit stores the room info and calls Init, which fills
 * the champion icon, the award row and the goal text, then walks every bracket slot to set each
 * player and NPC icon against the current turn. When the panel shows a champion, both buttons are
 * hidden and the champion panel opens after 1.5 seconds. Otherwise the big button either opens
 * role selection on turn 4 or starts the next match with a stored role. A pointer animation on the
 * theme goal shows until a disable after it was shown records the pref.
 */
using System;
using UnityEngine;

public class PKTreeViewPanelLogic : BaseWin
{
    /// <summary>
    /// Assigned in Awake, so it is null until an instance has awakened and then refers to the
    /// latest one.
    /// </summary>
    public static PKTreeViewPanelLogic m_pIns = null;

    /// <summary>
    /// TWOAWARDPOS is applied to the first award icon before the award loop, and ONEAWARDPOS
    /// replaces it as soon as any award entry is empty.
    /// </summary>
    private static Vector3 TWOAWARDPOS = new Vector3(-7f, 164f, 0f);
    private static Vector3 ONEAWARDPOS = new Vector3(36f, 164f, 0f);

    public UILabel GoalDesc;
    public PKTreeRoleInfo[] PlayerInfo;
    public PKTreeRoleInfo[] NPCInfo;
    public GameObject ChangeRoleBtn;
    public GameObject BigBtnObj;
    public UILabel BigBtnTxt;
    public UISprite ChampingIcon;
    public UISprite[] ChampionAwardIcon;
    public UILabel[] ChampionAwardTxt;

    private PKRoomInfo pkRoomInfo;

    public GameObject FingerAnimObj;
    private bool showThemeFinger;


    private void Awake()
    {
        m_pIns = this;
    }

    public void SetAndInit(PKRoomInfo _roomInfo, bool _isChampion)
    {
        // Must be set before Init, because showChampionAward calls RefreshThemeID on it when the
        // turn has changed.
        pkRoomInfo = _roomInfo;
        Init(_isChampion);
        showFirstFinger();
    }

    private void showFirstFinger()
    {
        // The pref stays 0 until OnDisable writes 1, so the pointer reappears on every opening
        // until a disable happens while it is showing.
        if (PGPlayerPrefs.GetInt("HaveForceSeePKTheme", 0) == 0)
        {
            showThemeFinger = true;
            FingerAnimObj.SetActive(true);
            FingerAnimObj.transform.localPosition = new Vector3(-1.657104f, 152.359f, 0f);
        }
        else
        {
            FingerAnimObj.SetActive(false);
        }
    }


    public void Init(bool _isChampion)
    {
        ChampingIcon.spriteName = IconTool.GetChampionIconName(PKLogic.m_pIns.PKProgressInfoObj.CurModelID, "Icon_Kindergarten");
        // Runs before the goal text below because it can replace the theme ID when the turn has
        // changed.
        showChampionAward();

        GoalDesc.SetText(PKLogic.m_pIns.GetThemeInfo(PKRunningLogic.m_pIns.ThemeID).Desc);
        int curTurn = PKRunningLogic.m_pIns.TurnID;
        if (_isChampion)
        {
            BigBtnObj.SetActive(false);
            ChangeRoleBtn.SetActive(false);
        }
        else
        {
            BigBtnObj.SetActive(true);
            if (curTurn == 4)
            {
                BigBtnTxt.SetText("选择角色");
                ChangeRoleBtn.SetActive(false);
            }
            else
            {
                BigBtnTxt.SetText("开始比赛");
                ChangeRoleBtn.SetActive(true);
            }
        }

        // Slots are 1-based, so slot i uses index i-1, and NPCInfo needs as many entries as
        // PlayerInfo. With curTurn 2: slot 3 shows its stored role and NPC with both later-slot
        // flags set; slot 2 shows role 0 marked current plus its stored NPC; slot 1 shows role 0
        // and Role1.
        for (int i = PlayerInfo.Length; i >= 1; i--)
        {
            if (!PKLogic.m_pIns.PKHistoryInfo.HistoryMap.ContainsKey(i))
            {
                PlayerInfo[i - 1].SetIcon(0, i, false, false);
                NPCInfo[i - 1].SetIcon(PKNPCType.Role1, i, false, false, false);
            }
            else
            {
                int roleID = 0;
                PKNPCType npcType = PKNPCType.Role1;
                if (i > curTurn)
                {
                    roleID = PKLogic.m_pIns.PKHistoryInfo.HistoryMap[i].RoleType;
                }
                if (i >= curTurn)
                {
                    npcType = PKLogic.m_pIns.PKHistoryInfo.HistoryMap[i].NPCType;
                }
                PlayerInfo[i - 1].SetIcon(roleID, i, (i == curTurn), (i > curTurn));
                NPCInfo[i - 1].SetIcon(npcType, i, (i > curTurn), (i >= curTurn), (i == curTurn));
            }
        }

        if (_isChampion)
        {
            // Invoke looks the method up by name, so this string must match intoChampion.
            Invoke("intoChampion", 1.5f);
        }
    }


    void intoChampion()
    {
        UILogic.m_pIns.RegistPanel(PANEL_NAME.PKCHAMPIONPANEL, "PKChampionPanel");
        PKChampingPanel.m_pIns.InitShow();
        UILogic.m_pIns.BringIn(PANEL_NAME.PKCHAMPIONPANEL);
    }

    private void showChampionAward()
    {
        if (PKLogic.m_pIns.PKProgressInfoObj == null)
        {
            return;
        }
        // TurnIDChange is cleared here so the refresh runs once per change. The new theme is
        // written to both the running logic and the progress info, then the goal text is
        // rewritten.
        if (PKLogic.m_pIns.PKProgressInfoObj.TurnIDChange)
        {
            PKLogic.m_pIns.PKProgressInfoObj.TurnIDChange = false;
            pkRoomInfo.RefreshThemeID();
            PKRunningLogic.m_pIns.ThemeID = pkRoomInfo.CurThemeID;
            PKLogic.m_pIns.PKProgressInfoObj.CurThemeID = pkRoomInfo.CurThemeID;
            GoalDesc.SetText(PKLogic.m_pIns.GetThemeInfo(PKRunningLogic.m_pIns.ThemeID).Desc);
        }

        // A negative model ID returns before any award icon is touched, so they keep their earlier
        // state.
        if (PKRunningLogic.m_pIns.CurModelID < 0)
            return;

        string[] awards = PKLogic.m_pIns.GetAward(PKRunningLogic.m_pIns.CurModelID, 1, true);

        ChampionAwardIcon[0].transform.localPosition = TWOAWARDPOS;
        for (int i = 0; i < awards.Length; i++)
        {
            if (awards[i] != string.Empty)
            {
                ChampionAwardIcon[i].gameObject.SetActive(true);
                ChampionAwardTxt[i].gameObject.SetActive(true);
                // Each entry reads as "ChipType:count". With the ExTicket skill, SkillEV is added
                // to Ag, Au and Cu counts only; for example "Au:3" with SkillEV 2 shows "x5".
                string[] award = awards[i].Split(':');
                MailAwardIconTools.m_pIns.SetSprite(ref ChampionAwardIcon[i], award[0].Convert2EnumType<ChipType>(), ATTACHICON_TYPE.MAIN);
                ChipType chipType = award[0].Convert2EnumType<ChipType>();
                int awardNum = int.Parse(award[1]);
                if (RoleRunLogic.m_pIns.IsContainSkillType(SkillType.ExTicket))
                {
                    if (chipType == ChipType.Ag ||
                        chipType == ChipType.Au ||
                        chipType == ChipType.Cu)
                    {
                        awardNum += (int)((ExTicket)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.ExTicket)).SkillEV;
                    }
                }
                ChampionAwardTxt[i].SetText("x" + awardNum);
            }
            else if (i < ChampionAwardIcon.Length)
            {
                ChampionAwardIcon[i].gameObject.SetActive(false);
                ChampionAwardTxt[i].gameObject.SetActive(false);
                ChampionAwardIcon[0].transform.localPosition = ONEAWARDPOS;
            }
        }
    }

    private Vector2 getIconSize(string _iconName)
    {
        // Names starting with Fragment_ and any unmatched name both get 59 by 62.
        if (_iconName.StartsWith("Fragment_"))
        {
            return new Vector2(59, 62);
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

    public void Invoke_StartPKGame()
    {
        TimeLimitActivityColdDown.instance.m_bIsStart = true;
        int turnID = PKRunningLogic.m_pIns.TurnID;
        // On turn 4 the character panel opens with the theme's recommended role previewed. Other
        // turns preselect the role stored for turnID + 1 and start at once, so HistoryMap must
        // hold that key.
        if (turnID == 4)
        {
            CharacterPanelLogic.m_pIns.PreSeeRoleType = PKLogic.m_pIns.GetThemeInfo(PKRunningLogic.m_pIns.ThemeID).RecommendRole;
            UILogic.m_pIns.BringIn(PANEL_NAME.CHARACTER_PANEL);
            UILogic.m_pIns.PushPanel(PANEL_NAME.PKTREEVIEWPANEL);
        }
        else
        {
            CharacterPanelLogic.m_pIns.PreSeeRoleType = PKLogic.m_pIns.PKHistoryInfo.HistoryMap[turnID + 1].RoleType;
            UILogic.m_pIns.PushPanel(PANEL_NAME.PKTREEVIEWPANEL);
            CharacterPanelLogic.m_pIns.Invoke_StartGame();
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    public void Invoke_ChangeRole()
    {
        CharacterPanelLogic.m_pIns.PreSeeRoleType = PKLogic.m_pIns.GetThemeInfo(PKRunningLogic.m_pIns.ThemeID).RecommendRole;
        UILogic.m_pIns.BringIn(PANEL_NAME.CHARACTER_PANEL);
        UILogic.m_pIns.PushPanel(PANEL_NAME.PKTREEVIEWPANEL);
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    private void OnDisable()
    {
        // Invoke_ForceClickGoal only hides the pointer and leaves this flag set, so the seen-pref
        // is still written here.
        if (showThemeFinger)
        {
            showThemeFinger = false;
            FingerAnimObj.SetActive(false);
            PGPlayerPrefs.SetInt("HaveForceSeePKTheme", 1);
        }
    }

    public void Invoke_BringLastPanelIn()
    {
        UILogic.m_pIns.BringLastPanelIn();
    }

    public void Invoke_ForceClickGoal()
    {
        if (showThemeFinger)
        {
            FingerAnimObj.SetActive(false);
        }
    }

}
