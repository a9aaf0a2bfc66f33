/*
 * End-of-match popup for the PK mode. ShowPKGameOver chooses a result text and a win or lose
 * outcome from how the match ended and from the theme. For most themes it compares a player score
 * with the opponent's score, both pulled from shared singletons. changePopShow then plays the
 * matching sound, swaps the win and lose art, and on a win fires three firework bursts. The OK
 * click calls MainPanelLogic and hides the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PKEndTip : MonoBehaviour 
{
    [SerializeField] TweenScale gameOverTween;
    [SerializeField] UILabel gameOverDesc;
    [SerializeField] GameObject playerWin;
    [SerializeField] GameObject playerDef;

    /// <summary>
    /// Keyed by theme ID. Each entry returns the player's score as Key and the current opponent's
    /// score as Value.
    /// </summary>
    IDictionary<int, System.Func<PKCurNPC, KeyValuePair<int, int>>> map;
    /// <summary>
    /// Noun phrases for themes 2 to 5, used inside the comparison messages.
    /// </summary>
    IDictionary<int, string> descMap = new Dictionary<int, string>()
    {
        { 2, "拾取的金币" },
        { 3, "拾取的水果" },
        { 4, "拾取的数字" },
        { 5, "击飞的动物" }
    };

    void changePopShow(bool _win)
    {
        // The music volume is lowered to 0.25 before the result sound plays over it.
        GameRunningData.m_pIns.UpdateMusicVolume(0.25f);

        if (_win)
        {
            SoundController.m_pIns.PlaySoundByName("PK_Win");

            playerWin.SetActive(true);
            playerDef.SetActive(false);

            // Three bursts at 0, 1 and 2 seconds. Invoke looks the method up by its string name,
            // so renaming playSpecialEffect silently stops the delayed bursts.
            playSpecialEffect();
            Invoke("playSpecialEffect", 1.0f);
            Invoke("playSpecialEffect", 2.0f);
        }
        else
        {
            SoundController.m_pIns.PlaySoundByName("PK_Lose");

            playerWin.SetActive(false);
            playerDef.SetActive(true);
        }
    }

    void playSpecialEffect()
    {
        GameObject pkWinSpecialEffect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_SETTLE);
        pkWinSpecialEffect.transform.parent = gameOverDesc.transform;
        // Parented under the description label and placed 258 units above it in that label's local
        // space.
        pkWinSpecialEffect.transform.localPosition = new Vector3(0, 258, -2);
        SoundController.m_pIns.PlaySoundByName("FireWork");

        // Each burst is destroyed after 0.8 seconds, so it is gone before the next one appears a
        // second later.
        Destroy(pkWinSpecialEffect, 0.8f);
    }

    /// <summary>
    /// NPCDeath is checked first and always counts as a win, whatever the theme or scores.
    /// </summary>
    public void ShowPKGameOver(PKEND_TYPE _type)
    {
        //死了
        if (_type == PKEND_TYPE.NPCDeath)
        {
            gameOverDesc.SetText("对手的血量已经降为0，\n无法继续比赛");
            changePopShow(true);
        }
        else//比分
        {
            //计算分数
            if (PKRunningLogic.m_pIns.ThemeID == 1)
            {
                // In theme 1 only who reached the end decides the result. If _type is neither end
                // type here, no text is set and no sound plays.
                if (_type == PKEND_TYPE.PlayerReachEnd)
                {
                    gameOverDesc.SetText("你已经到达终点了！");
                    changePopShow(true);
                }
                else if (_type == PKEND_TYPE.NPCReachEnd)
                {
                    gameOverDesc.SetText("对方已经到达终点了！\nΣ( ° △ °|||)︴");
                    changePopShow(false);
                }
            }
            else
            {
                // The map is built once and then reused. The lambdas read the singletons only when
                // invoked, so each game end sees current values.
                if (map == null)
                {
                    map = new Dictionary<int, System.Func<PKCurNPC, KeyValuePair<int, int>>>()
                    {
                        { 1,_npc => new KeyValuePair<int, int>((int)FinishPanelLogic.m_pIns.TotalDistance, (int)_npc.CurStatisticsInfo.Length) },
                        { 2,_npc => new KeyValuePair<int, int>(FinishPanelLogic.m_pIns.TotalCoin, _npc.CurStatisticsInfo.Gold) },
                        { 3,_npc => new KeyValuePair<int, int>(StudyItemTool.GetCollectedFruitNum(GameRunningData.m_pIns.CollectionManager.RunningCollectionMap), StudyItemTool.GetCollectedFruitNum(_npc.CurCollectionInfo.CollectionMap)) },
                        { 4,_npc => new KeyValuePair<int, int>(StudyItemTool.GetCollectedNumerNum(GameRunningData.m_pIns.CollectionManager.RunningCollectionMap), StudyItemTool.GetCollectedNumerNum(_npc.CurCollectionInfo.CollectionMap)) },
                        { 5,_npc => new KeyValuePair<int, int>(FinishPanelLogic.m_pIns.TotalMonster, _npc.CurStatisticsInfo.MonsterKill) }
                    };
                }

                PKCurNPC npc;
                // The opponent is the entry of CurNPCMap keyed by the current NPCType. A missing
                // key throws before any text is set.
                npc = PKLogic.m_pIns.CurNPCMap[PKLogic.m_pIns.NPCType];

                // The theme ID selects the scoring lambda. A theme with no entry in map, or with
                // none in descMap below, throws KeyNotFoundException.
                KeyValuePair<int, int> keyValuePair = map[PKRunningLogic.m_pIns.ThemeID](npc);
                int playerScore = keyValuePair.Key;
                int differentScore = keyValuePair.Value;

                string str = descMap[PKRunningLogic.m_pIns.ThemeID];

                // A tie goes to whoever reached the end first. For example, in theme 3 a player
                // who reaches the end with 12 fruits against the opponent's 9 gets the "more than
                // the opponent" text and a win.
                if (_type == PKEND_TYPE.PlayerReachEnd)
                {
                    if (playerScore == differentScore)
                    {
                        this.gameOverDesc.SetText("虽然对手" + str + "和你一样，\n但是你先到达终点，所以你赢了！");
                        changePopShow(true);
                    }
                    else if (playerScore > differentScore)
                    {
                        this.gameOverDesc.SetText("你已经到达终点了！\n而且你" + str + "比对手多！");
                        changePopShow(true);
                    }
                    else
                    {
                        this.gameOverDesc.SetText("你已经到达终点了！\n但是你" + str + "比对手少！");
                        changePopShow(false);
                    }
                }
                else if (_type == PKEND_TYPE.NPCReachEnd)
                {
                    if (playerScore == differentScore)
                    {
                        this.gameOverDesc.SetText("虽然你" + str + "和对手一样，\n但是对手先到达终点，所以你输了！");
                        changePopShow(false);
                    }
                    else if (playerScore > differentScore)
                    {
                        // Even though the opponent finished first, a higher player score still
                        // wins. For example, 30 coins against 20 gives the player the win.
                        this.gameOverDesc.SetText("对手已经到达终点了！\n但是对手" + str + "比你少！");
                        changePopShow(true);
                    }
                    else
                    {
                        this.gameOverDesc.SetText("对手已经到达终点了！\n而且对手" + str + "比你多！");
                        changePopShow(false);
                    }
                }
            }
        }

        // The popup is shown only after its text and art are set, then the scale tween plays.
        this.gameObject.SetActive(true);
        this.gameOverTween.PlayForward();
    }

    public void Invoke_PKGameOverOK()
    {
        // The main panel is notified first, then this popup deactivates itself.
        MainPanelLogic.m_pIns.Invoke_ResurrectNoReturn();
        this.gameObject.SetActive(false);
    }
}
