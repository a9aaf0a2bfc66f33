/*
 * Fills one leaderboard row from a name, score and two sprite names. Role icons are resized from a
 * fixed table of sizes, and rank icons are resized by position.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankItemInfo : MonoBehaviour
{
    #region should drag and serilize
    public UISprite RankIcon;
    public UISprite Icon;
    public UILabel Name;
    public UILabel Score;
    #endregion


    #region RoleIconSizeMap
    /// <summary>
    /// Any icon name passed to UpdateIcon must be a key here, or the lookup throws
    /// KeyNotFoundException.
    /// </summary>
    public static IDictionary<string, Vector2> roleIconSizeMap;
    #endregion

    #region methods

    static RankItemInfo()
    {
        roleIconSizeMap = new Dictionary<string, Vector2>()
        {
            {"Head_Son",new Vector2(45,50)},
            {"Head_Dad",new Vector2(34,53)},
            {"Head_Mum",new Vector2(53,53)},
            {"Head_Candy",new Vector2(68,52)},
            {"Head_Ming",new Vector2(52,51)},
            {"Head_Teacher",new Vector2(49,51)},
            {"Head_Hero",new Vector2(36,52)},
            {"Head_Panda",new Vector2(49,51)}
        };
    }

    public void InitItemDec(string _rankIconName, string _iconName, string _name, int _score, bool _roleSelf = false)
    {
        RankIcon.spriteName = _rankIconName;
        UpdateIcon(_iconName);
        this.Name.SetText(_name);
        this.Score.SetText(_score);

        // Raises the two icon depths by 10 and turns the first child's UISprite into the yellow
        // panel. The first child must carry a UISprite, and each repeat call adds another 10 to
        // the depths.
        if (_roleSelf)
        {
            RankIcon.depth += 10;
            Icon.depth += 10;
            UISprite background = transform.GetChild(0).GetComponent<UISprite>();
            background.SetAtlas(ATLAS_TYPE.EXTRA_ATLAS);
            background.spriteName = "Panel_Yellow";
        }
    }

    public void SetScore(int _score)
    {
        this.Score.SetText(_score);
    }

    public void UpdateIcon(string _iconName)
    {
        Icon.spriteName = _iconName;
        Icon.width = (int)roleIconSizeMap[_iconName].x;
        Icon.height = (int)roleIconSizeMap[_iconName].y;
    }

    public void UpdateRankIcon(string _rankIconName, int _rankIndex)
    {
        RankIcon.spriteName = _rankIconName;
        ResizeRankIcon(_rankIndex);
    }

    public void ResizeRankIcon(int _rankIndex)
    {
        // Values below 3 get the large 69x59 icon, and 3 or more get the small 26x34 one.
        if (_rankIndex >= 3)
        {
            this.RankIcon.width = 26;
            this.RankIcon.height = 34;
        }
        else
        {
            this.RankIcon.width = 69;
            this.RankIcon.height = 59;
        }
    }
    #endregion
}
