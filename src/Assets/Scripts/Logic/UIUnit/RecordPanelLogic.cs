/*
 * Shows lifetime totals and current-run statistics in two sets of labels. Each Bind method writes
 * the current values once, then subscribes to the statistics object's change events so each label
 * follows later changes. Each call adds another set of handlers, and nothing here removes them.
 */
using UnityEngine;

public class RecordPanelLogic : MonoBehaviour {
    //这部分控制全局统计数据
    public UILabel Coin_TotalTxt;
    public UILabel Gem_TotalTxt;
    public UILabel Score_TotalTxt;
    public UILabel Length_TotalTxt;
    public UILabel MonsterKill_TotalTxt;
    public UILabel ReviveCount_TotalTxt;
    public UILabel GamePlayCount_TotalTxt;

    //这部分控制本局数据
    public UILabel Coin_SingleTxt;
    public UILabel Gem_SingleTxt;
    public UILabel Score_SingleTxt;
    public UILabel Length_SingleTxt;
    public UILabel MonsterKill_SingleTxt;
    public UILabel ReviveCount_SingleTxt;

    public static RecordPanelLogic m_pIns = null;
    void Awake()
    {
        m_pIns = this;
    }

    void Start()
    {

    }

    /// <summary>
    /// Fills the lifetime labels, including play count, which has no per-run counterpart. Each
    /// event handler rewrites only its own label with the value the event passes.
    /// </summary>
    public void BindTotalStatisticsInfoShow(TotalStatistics _totalStatisticsInfo)
    {
        Coin_TotalTxt.SetText(_totalStatisticsInfo.Gold);
        Gem_TotalTxt.SetText(_totalStatisticsInfo.Gem);
        Score_TotalTxt.SetText(_totalStatisticsInfo.Score);
        Length_TotalTxt.SetText(_totalStatisticsInfo.Length);
        MonsterKill_TotalTxt.SetText(_totalStatisticsInfo.MonsterKill);
        ReviveCount_TotalTxt.SetText(_totalStatisticsInfo.ReviveCount);
        GamePlayCount_TotalTxt.SetText(_totalStatisticsInfo.GamePlayCount);
        _totalStatisticsInfo.OnGoldChangeEvent += (obj => Coin_TotalTxt.SetText(obj));
        _totalStatisticsInfo.OnGemChangeEvent += (obj => Gem_TotalTxt.SetText(obj));
        _totalStatisticsInfo.OnScoreChangeEvent += (obj => Score_TotalTxt.SetText(obj));
        _totalStatisticsInfo.OnLengthChangeEvent += (obj => Length_TotalTxt.SetText(obj));
        _totalStatisticsInfo.OnMonsterKillChangeEvent += (obj => MonsterKill_TotalTxt.SetText(obj));
        _totalStatisticsInfo.OnReviveCountChangeEvent += (obj => ReviveCount_TotalTxt.SetText(obj));
        _totalStatisticsInfo.OnGamePlayCountChangeEvent += (obj => GamePlayCount_TotalTxt.SetText(obj));
    }

    /// <summary>
    /// Same pattern for the current run, with six fields. It should be called again with the new
    /// object whenever the run's statistics object is replaced.
    /// </summary>
    public void BindSingleStatisticsInfoShow(SingleStatistics _singleStatisticsInfo)
    {
        
        Coin_SingleTxt.SetText(_singleStatisticsInfo.Gold);
        Gem_SingleTxt.SetText(_singleStatisticsInfo.Gem);
        Score_SingleTxt.SetText(_singleStatisticsInfo.Score);
        Length_SingleTxt.SetText(_singleStatisticsInfo.Length);
        MonsterKill_SingleTxt.SetText(_singleStatisticsInfo.MonsterKill);
        ReviveCount_SingleTxt.SetText(_singleStatisticsInfo.ReviveCount);
        _singleStatisticsInfo.OnGoldChangeEvent += (obj => Coin_SingleTxt.SetText(obj));
        _singleStatisticsInfo.OnGemChangeEvent += (obj => Gem_SingleTxt.SetText(obj));
        _singleStatisticsInfo.OnScoreChangeEvent += (obj => Score_SingleTxt.SetText(obj));
        _singleStatisticsInfo.OnLengthChangeEvent += (obj => Length_SingleTxt.SetText(obj));
        _singleStatisticsInfo.OnMonsterKillChangeEvent += (obj => MonsterKill_SingleTxt.SetText(obj));
        _singleStatisticsInfo.OnReviveCountChangeEvent += (obj => ReviveCount_SingleTxt.SetText(obj));
    }
}
