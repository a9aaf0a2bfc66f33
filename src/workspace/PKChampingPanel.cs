/*
 * Shows the PK championship result for the current room. InitShow reads the room ID and fetches
 * the award strings, fills one icon slot per award and centers the first icon when any slot is
 * empty. It then grants the awards, closes the room's entry, marks progress finished, clears the
 * PK history and logs an analytics event chosen by room.
 */
using UnityEngine;

public class PKChampingPanel : BaseWin
{
    public static PKChampingPanel m_pIns = null;

    public UISprite[]   AwardIcon;
    public UILabel[]    AwardTxt;
    public UILabel[]    AwardName;
    public UISprite    ChampingIcon;

    /// <summary>
    /// The two-award layout puts the first icon left of center; a single award is centered at x 0.
    /// </summary>
    static Vector3 TWOAWARDPOS = new Vector3(-101, -130, 0);
    static Vector3 ONEAWARDPOS = new Vector3(0, -130, 0);

    private void Awake()
    {
        m_pIns = this;
    }

    public void InitShow()
    {
        SoundController.m_pIns.PlaySoundByName("PK_Win");

        int roomIndex = PKLogic.m_pIns.PKProgressInfoObj.CurModelID;

        // Each entry is "Type:count", e.g. "Au:5", or an empty string for an unused slot.
        string[] awards = PKLogic.m_pIns.GetAward(roomIndex, 1, true);

        ChampingIcon.spriteName = IconTool.GetChampionIconName(PKLogic.m_pIns.PKProgressInfoObj.CurModelID, "Icon_Kindergarten");

        AwardIcon[0].transform.localPosition = TWOAWARDPOS;
        // The loop reads awards[i] for every icon slot, so GetAward must return at least
        // AwardIcon.Length entries.
        for (int i = 0; i < AwardIcon.Length; i++)
        {
            if (awards[i] != string.Empty)
            {
                AwardIcon[i].gameObject.SetActive(true);

                var awardInfo = awards[i].Split(':');

                ChipType awardChipType = awardInfo[0].Convert2EnumType<ChipType>();
                MailAwardIconTools.m_pIns.SetSprite(ref AwardIcon[i], awardChipType, ATTACHICON_TYPE.MAIN);
                var awardNumber = int.Parse(awardInfo[1]);
                // With the ExTicket skill, Ag, Au and Cu counts gain SkillEV on screen: "Au:5"
                // with SkillEV 2 shows "X7". Only the label changes, because AcceptAwards receives
                // the original strings.
                if(RoleRunLogic.m_pIns.IsContainSkillType(SkillType.ExTicket)) {
                    if(awardChipType==ChipType.Ag||awardChipType==ChipType.Au||awardChipType==ChipType.Cu) {
                        awardNumber += (int)((ExTicket)RoleRunLogic.m_pIns.GetRoleSkill(SkillType.ExTicket)).SkillEV;
                    }
                }
                AwardTxt[i].SetText("X" + awardNumber);
                AwardName[i].SetText(EnumTool.GetDesc(awardChipType));
            }
            else
            {
                AwardIcon[i].gameObject.SetActive(false);
                // Any empty slot moves the first icon to the centered position.
                AwardIcon[0].transform.localPosition = ONEAWARDPOS;
            }
        }

        PKLogic.m_pIns.AcceptAwards(awards);

        // RoomInfo is zero-based while the room ID starts at 1, so room 1 maps to RoomInfo[0].
        PKEntrancePanelLogic.m_pIns.RoomInfo[roomIndex - 1].CloseThisModel();
        PKLogic.m_pIns.PKProgressInfoObj.SetFinish();
        PKLogic.m_pIns.PKHistoryInfo.ClearHistoryRecord();

        DJSEvent(roomIndex);
    }

    /// <summary>
    /// Reinitializes the entrance panel before bringing it in, then leaves the current panel.
    /// </summary>
    public void Restart()
    {
        PKEntrancePanelLogic.m_pIns.Init();
        UILogic.m_pIns.BringIn(PANEL_NAME.PKENTERANCEPANEL);
        UILogic.m_pIns.ExPanel();
    }

    private Vector2 getIconSize(string _iconName) {
        if (_iconName.StartsWith("Fragment_"))
        {
            return new Vector2(59, 62);
        }
        else if (_iconName.Equals("Icon_Gold"))
        {
            return new Vector2(53, 58);
        }
        else if (_iconName.Equals("Icon_Candy"))
        {
            return new Vector2(46, 60);
        }
        return new Vector2(59, 62);
    }

    /// <summary>
    /// Rooms 1, 2 and 3 log their own event names; any other index logs the University event.
    /// </summary>
    private void DJSEvent(int _roomIndex) {
        if(_roomIndex == 1) {
            CollectInfoManager.instance.PKEvent("Child_Champion");
            CollectInfoManager.instance.OnSelfItem("47", "轻松的赛跑");
        } else if(_roomIndex == 2) {
            CollectInfoManager.instance.PKEvent("Primary_Champion");
            CollectInfoManager.instance.OnSelfItem("47", "普通的运动会");
        } else if(_roomIndex == 3) {
            CollectInfoManager.instance.PKEvent("Senior_Champion");
            CollectInfoManager.instance.OnSelfItem("47", "困难的长跑");
        } else {
            CollectInfoManager.instance.PKEvent("University_Champion");
            CollectInfoManager.instance.OnSelfItem("47", "地狱的马拉松");
        }
    }
}
