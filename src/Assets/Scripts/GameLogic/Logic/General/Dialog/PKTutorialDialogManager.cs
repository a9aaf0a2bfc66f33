/*
 * Shows the battle tutorial dialogs and runs what follows each one. TutorialDialogLogic picks an
 * entry by index from ContentLst, keeps the caller's callback, replaces any open dialog with a new
 * prefab and opens the game-end UI, which destroyDialog closes again. Invoke_NextAction is the
 * advance step. While UIDialogShow is still typing it only completes the text; once the text is
 * done it runs the entry's next action and then the callback. Each entry's action removes the
 * dialog, then either resumes the game and stores a finished flag, or starts the tutorial revive.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PKTutorialDialogManager : TutorialDialogBase
{
    // 单例
    public static PKTutorialDialogManager m_pIns = null;

    // 回调
    Action callBack;

    void Awake()
    {
        m_pIns = this;
    }

    // 内容队列
    public override List<Content> ContentLst
    {
        get
        {
            // Built once on first access. List order must match the CSV row order, because each
            // entry takes the next row through iIndex and callers select entries by position; for
            // example, index 3 is the revive entry and reads the fourth row.
            if (contentLst == null)
            {
                IList<TutorialDialogContent> contentCSVLst =
                    CSVTools.LoadAndAnalyse<TutorialDialogContent>("CSV/PKTutroailDialog");
                int iIndex = 0;
                contentLst = new List<Content>()
                {
                    // 战斗 - 怪兽召唤
                    new Content(contentCSVLst[iIndex++],
                                delegate  { 
                                    destroyDialog();
                                    GameUIController.m_pIns.PauseGame(false);
                                    LocalInfoLogic.m_pIns.SetInt("TitanTutorial", 1);
                                }, 322),
                    // 战斗 - 闪电愤怒
                    new Content(contentCSVLst[iIndex++],
                                delegate  { 
                                    destroyDialog();
                                    GameUIController.m_pIns.PauseGame(false);
                                    LocalInfoLogic.m_pIns.SetInt("LightningTutorial", 1);
                                }, 322),
                    // 战斗 - 护盾
                    new Content(contentCSVLst[iIndex++],
                                delegate  { 
                                    destroyDialog();
                                    GameUIController.m_pIns.PauseGame(false);
                                    LocalInfoLogic.m_pIns.SetInt("ShieldTutorial", 1);
                                }, 322),
                    // 战斗 - 原地复活
                    new Content(contentCSVLst[iIndex++],
                                delegate  { 
                                    destroyDialog();
                                    // Unlike the other entries, this one neither unpauses the game
                                    // nor stores a flag; it shows the resurrect tip and forces the
                                    // revive instead.
                                    GameUIController.m_pIns.ShowTutorialResurrectTip();
                                    MainPanelLogic.m_pIns.ForceRevive();
                                }, 322),
                    // 战斗 - 吃水果提示
                    new Content(contentCSVLst[iIndex++],
                                delegate  { 
                                    destroyDialog();
                                    GameUIController.m_pIns.PauseGame(false);
                                    LocalInfoLogic.m_pIns.SetInt("EatFruit", 1);
                                }, 322),
                    // 战斗 - 吃数字提示
                    new Content(contentCSVLst[iIndex++],
                                delegate  { 
                                    destroyDialog();
                                    GameUIController.m_pIns.PauseGame(false);
                                    LocalInfoLogic.m_pIns.SetInt("EatNumber", 1);
                                }, 322),
                    // 战斗 - 吃怪兽时暂停提示
                    new Content(contentCSVLst[iIndex++],
                                delegate  { 
                                    destroyDialog();
                                    GameUIController.m_pIns.PauseGame(false);
                                    LocalInfoLogic.m_pIns.SetInt("EatMonsterPauseTip", 1);
                                }, 322),
                };
            }
            return contentLst;
        }
    }

    // 教程
    public void TutorialDialogLogic(int _index, Action _callBack)
    {
        // 设置下标
        DialogIndex = _index;
        callBack = _callBack;

        // 销毁对话框
        destroyDialog();

        // 显示对话框
        DialogObj = DialogManager.m_pIns.GetDialogPrefab<PKTutorialDialogManager>(ContentLst[_index], this, true);
        // Paired with GameStartCloseUI in destroyDialog, which runs only when a dialog object
        // exists.
        UILogic.m_pIns.GameEndOpenUI();
    }

    // 销毁弹窗
    protected override void destroyDialog()
    {
        // The null check stops GameStartCloseUI from running when no dialog is open, so it only
        // follows a matching open.
        if (DialogObj != null)
        {
            GameObject.Destroy(DialogObj);
            UILogic.m_pIns.GameStartCloseUI();
        }
    }

    // 下一步执行操作
    public override void Invoke_NextAction()
    {
        // A press while the text is still appearing only fills in the whole line; a second press,
        // once ShowOver is set, runs the entry's action and the callback.
        if (UIDialogShow.m_pIns.ShowOver)
        {
            ContentLst[DialogIndex].NextAction();
            if (callBack != null)
            {
                callBack();
            }
        }
        else
        {
            UIDialogShow.m_pIns.ShowTextAll();
        }
    }

}
