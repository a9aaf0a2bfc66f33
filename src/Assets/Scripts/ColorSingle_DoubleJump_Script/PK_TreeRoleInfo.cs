/*
 * Draws one slot of the PK tree view: a role or NPC icon, an X mark for passed slots and a "You"
 * marker. Sprite sizes come from RankItemInfo.roleIconSizeMap, while unknown slots use a fixed
 * width. For NPCs, a reveal sequence hides the icon, shows the question animation at 0.5 s and
 * reveals the stored NPC icon at 0.9 s through Invoke.
 */
using UnityEngine;

public class PKTreeRoleInfo : MonoBehaviour
{
    public UISprite RoleIconTex;
    public GameObject XTex;
    public GameObject YouTex;
    public Animation IconAnim;
    public int CurIndex = 0;

    public void SetIcon(PKNPCType _npcType, int _index, bool _pass, bool _known = false, bool _animPlay = false)
    {
        CurIndex = _index;
        // The X animation plays only when the mark switches on from off.
        if (!XTex.activeSelf && _pass)
        {
            XTex.SetActive(_pass);
            XTex.GetComponent<Animation>().Play();
        }
        else
        {
            XTex.SetActive(_pass); 
        }
        if (_known)
        {
            // Kept in a field so the delayed showNpcIcon can reapply the icon.
            tNPCType = _npcType;
            RoleIconTex.spriteName = getRoleIconName((int)tNPCType);
            if (_animPlay)
            {
                RoleIconTex.gameObject.SetActive(false);
                Invoke("showQuesAnim", 0.5f);
                Invoke("showNpcIcon", 0.9f);
            }
        }
        else
        {
            RoleIconTex.spriteName = getUnknowIconName();
            // Only the width is set; the height stays as before.
            RoleIconTex.width = 34;
        }
    }

    void showQuesAnim()
    {
        SoundController.m_pIns.PlaySoundByName("Random");
        IconAnim.gameObject.SetActive(true);
    }

    private PKNPCType tNPCType;

    void showNpcIcon()
    {
        IconAnim.gameObject.SetActive(false);
        RoleIconTex.gameObject.SetActive(true);
        RoleIconTex.GetComponent<Animation>().Play();
        RoleIconTex.spriteName = getRoleIconName((int)tNPCType);
    }
    /// <summary>
    /// Player-side slot: the current slot shows the player icon with "You" except at index 4, known
    /// slots show the role icon, and unknown ones a placeholder.
    /// </summary>
    public void SetIcon(int _roleType, int _index, bool _thisTime, bool _known = false)
    {
        CurIndex = _index;
        if (_thisTime)
        {
            RoleIconTex.spriteName = getPlayerIconName();
            YouTex.SetActive(_index != 4);
        }
        else
        {
            if (_known)
            {
                RoleIconTex.spriteName = getRoleIconName(_roleType);
                YouTex.SetActive(true);
            }
            else
            {
                RoleIconTex.spriteName = getUnknowIconName();
                YouTex.SetActive(false);
                RoleIconTex.width = (int)(34);
            }
        }
    }

    private string getBGIconName(int _index)
    {
        // Groups indices by four: index 6 gives "BGIcon1".
        return "BGIcon" + (_index >> 2);
    }

    private string getRoleIconName(int _roleType)
    {
        string icon = IconTool.GetRoleIconName(_roleType);
        RoleIconTex.width = (int)(RankItemInfo.roleIconSizeMap[icon].x);
        RoleIconTex.height = (int)(RankItemInfo.roleIconSizeMap[icon].y);
        return icon;
    }

    private string getUnknowIconName()
    {
        return "ICON_Random1";
    }

    /// <summary>
    /// Turn 4 shows a text sprite at width 52. Otherwise it uses the role of the next history
    /// entry, e.g. TurnID 2 reads HistoryMap[3].
    /// </summary>
    private string getPlayerIconName()
    {
        int count = PKRunningLogic.m_pIns.TurnID;

        if (count == 4)
        {
            RoleIconTex.width= (int)(52);
            return "Text_You";
        }
        else
            return getRoleIconName(PKLogic.m_pIns.PKHistoryInfo.HistoryMap[count + 1].RoleType);
    }
}
