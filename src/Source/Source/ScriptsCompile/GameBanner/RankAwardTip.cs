/*
 * Ranking popup for two flows. ShowRankUpAward announces the player passing a named rival and
 * shows the new rank, using separate art for ranks 1 to 3 and for lower ranks. AwardShow adds up
 * the rewards of every rank climbed, using RankInfo.RankConfigLst, and fills the award icon slots,
 * merging coin and gem totals into one slot each. setAwardIcon then scales and spreads the used
 * slots evenly between two x bounds. The OK click notifies RankPanelLogic and hides the popup.
 */
using UnityEngine;

public class RankAwardTip : MonoBehaviour
{
    [SerializeField] TweenScale rankAwardTween;

    [SerializeField] GameObject rank123;
    [SerializeField] UISprite rank123Pic;
    [SerializeField] UILabel rank123Txt;
    [SerializeField] GameObject rank45;
    [SerializeField] UISprite rank45Pic;

    [SerializeField] UILabel awardDesc;
    [SerializeField] UISprite[] awardPic;
    [SerializeField] UILabel[] awardTxt;

    [SerializeField] GameObject firstAwardObj;

    /// <summary>
    /// Horizontal bounds between which the used award icons are spread out.
    /// </summary>
    [SerializeField] float leftPosX = -140.0f;
    [SerializeField] float rightPosX = 140.0f;

    /// <summary>
    /// Original icon scales, captured once so that repeated rescaling does not compound.
    /// </summary>
    Vector3[] awardBaseScale;

    public void ShowRankUpAward(int _roleNum, string _name)
    {
        // The rival's name is placed between NGUI colour tags, so the markup segments around it
        // must stay balanced.
        awardDesc.SetText("[008370]您的名次超过了[-][f42f01]" + _name + "[-][008370]，\n成为：[-]");
        // Ranks of 3 or better use the rank123 art with a text label. Anything else, including 4,
        // 5 or a non-positive rank, uses rank45 with only a sprite.
        if (_roleNum <= 3)
        {
            rank123.SetActive(true);
            rank45.SetActive(false);

            rank123Pic.spriteName = "Icon_Num" + _roleNum;

            // Only ranks 1 to 3 set text here. A rank below 1 reaches this switch and keeps the
            // previous label text.
            switch (_roleNum)
            {
                case 1:
                    rank123Txt.SetText("第一名");
                    break;
                case 2:
                    rank123Txt.SetText("第二名");
                    break;
                case 3:
                    rank123Txt.SetText("第三名");
                    break;
            }
        }
        else
        {
            rank123.SetActive(false);
            rank45.SetActive(true);

            rank45Pic.spriteName = "Icon_Num" + _roleNum;
        }

        gameObject.SetActive(true);
        rankAwardTween.PlayForward();
    }

    /// <summary>
    /// _typeNumebr is the number of used slots, from 0 up to awardPic.Length. Slots from that index
    /// upward are hidden, and the used ones are rescaled and repositioned.
    /// </summary>
    void setAwardIcon(int _typeNumebr)
    {
        // The first call records each icon's scale from the scene, and later calls always scale
        // from those baseline values.
        if (awardBaseScale == null)
        {
            awardBaseScale = new Vector3[awardPic.Length];
            for (int k = 0; k < awardPic.Length; k++)
                awardBaseScale[k] = awardPic[k].transform.localScale;
        }

        // Starts at the last slot and stops at _typeNumebr. A count of 0 hides every slot, and a
        // full count hides none.
        for (int i = awardPic.Length - 1; i >= _typeNumebr; i--)
            awardPic[i].gameObject.SetActive(false);

        for (int i = 0; i < _typeNumebr; i++)
        {
            awardPic[i].gameObject.SetActive(true);

            // The scale factor is 0.1 × (6 + n). For example, one icon is drawn at 0.7 of its base
            // size and four icons at 1.0, so more icons are drawn larger.
            Vector3 scale = new Vector3(awardBaseScale[i].x * (0.1f * (6 + _typeNumebr)), awardBaseScale[i].y * (0.1f * (6 + _typeNumebr)), 1.0f);
            awardPic[i].transform.localScale = scale;

            // Used slots are spaced evenly from leftPosX to rightPosX. With the defaults and n = 3
            // the step is 280 / 2 = 140, giving x = -140, 0 and 140. A single icon sits at the
            // midpoint, 0. The y position is kept.
            awardPic[i].transform.localPosition = new Vector3(_typeNumebr > 1 ? leftPosX + ((rightPosX - leftPosX) / (_typeNumebr - 1)) * i : (leftPosX + rightPosX) * 0.5f, awardPic[i].transform.localPosition.y, 0);
        }
    }

    public void Invoke_RankAwardOK()
    {
        RankPanelLogic.m_pIns.Invoke_RankAwardOK();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The popup is hidden here and nothing in this method shows it again, so the caller decides
    /// when it appears.
    /// </summary>
    public void AwardShow(int _lastRank, int _bestRank)
    {
        gameObject.SetActive(false);
        //第一第二名比赛特殊处理
        if (_bestRank == 1 && _lastRank == 2)
        {
            // Moving from second place to first shows the dedicated first-place object and hides
            // every award icon.
            firstAwardObj.SetActive(true);
            setAwardIcon(0);
        }
        else
        {
            firstAwardObj.SetActive(false);

            int iconIndex = 0;
            int goldNum = 0;
            int gemNum = 0;

            // Walks each rank climbed past, from _lastRank down to _bestRank + 1, reading config
            // entry i - 2. For example, last 5 and best 3 read entries 3 and 2. A _lastRank of 1
            // or less runs no iterations.
            for (int i = _lastRank; i > _bestRank; i--)
            {
                RankAward _award = RankInfo.RankConfigLst[i - 2].Award;
                if (_award.Coin != 0)
                {
                    // The first coin reward claims a new slot. Later coin rewards find that slot
                    // by sprite name and raise its running total. For example, 100 and then 50
                    // shows X150 in one slot.
                    if (goldNum == 0)
                    {
                        awardPic[iconIndex].SetSpriteDynamicMax(ATLAS_TYPE.MAIN_ATLAS, "ICON_Gold", 116, 85);
                        goldNum += _award.Coin;
                        awardTxt[iconIndex].SetText("X" + goldNum);
                        iconIndex++;
                    }
                    else
                    {
                        for (int j = 0; j < iconIndex; j++)
                            if (awardPic[j].spriteName == "ICON_Gold")
                            {
                                goldNum += _award.Coin;
                                awardTxt[j].SetText("X" + goldNum);
                            }
                    }
                }

                if (_award.Gem != 0)
                {
                    if (gemNum == 0)
                    {
                        // Gems follow the same merge-into-one-slot rule as coins, keyed on their
                        // own sprite name.
                        awardPic[iconIndex].SetSpriteDynamicMax(ATLAS_TYPE.OTHER_ATLAS, "ICON_A box of Lollipop", 91);
                        gemNum += _award.Gem;
                        awardTxt[iconIndex].SetText("X" + gemNum);
                        iconIndex++;
                    }
                    else
                    {
                        for (int j = 0; j < iconIndex; j++)
                            if (awardPic[j].spriteName == "ICON_A box of Lollipop")
                            {
                                gemNum += _award.Gem;
                                awardTxt[j].SetText("X" + gemNum);
                            }
                    }
                }

                // Each chip reward always takes a new slot and is never merged. A chip type
                // outside the two cases keeps whatever sprite the slot had before.
                if (_award.ChipObj != null && _award.ChipObj.CCount != 0)
                {
                    switch (_award.ChipObj.CType)
                    {
                        case ChipType.MotherChip:
                            awardPic[iconIndex].SetSpriteDynamicMax(ATLAS_TYPE.TUTORIAL_ATLAS, "Fragment_Mum", 91);
                            break;
                        case ChipType.XiaoMingChip:
                            awardPic[iconIndex].SetSpriteDynamicMax(ATLAS_TYPE.TUTORIAL_ATLAS, "Fragment_Xiaoming", 91);
                            break;
                    }

                    awardTxt[iconIndex].SetText("X" + _award.ChipObj.CCount);
                    iconIndex++;
                }
            }

            // iconIndex now counts the slots used and must not exceed awardPic.Length, which
            // awardTxt is indexed in parallel with.
            setAwardIcon(iconIndex);
        }
    }
}
