/*
 * Tracks a two-run contest between a child and a parent over one randomly chosen goal.
 * StartQinZiGame resets the counters, picks the goal and who runs first, and opens the first game.
 * QinZiGameStart counts each run and records the runner's hero and suit, and RecordGrades stores
 * that runner's result and distance. After the second run, GetFinallyResult decides the winner.
 * While enabled, the class also counts fruit or number pickups when the goal needs them.
 */
using Io;
using UnityEngine;
using GameLogicNew;

public class QinZiLogic : MonoBehaviour
{

    public static QinZiLogic m_pIns = null;

    void Awake()
    {
        m_pIns = this;
    }

    public struct QinZiInfo
    {
        public bool IsChild;
        public int RoleType;
        public Int Result;
        public Int Distance;
        public QinZiGameTarget CurGoal;
        public CLOTH_INDEX_TYPE ClothType;
    }

    public bool IsInQinZiMode;
    public Int CurrentGameResult;
    public int CurrentGameNum;

    public bool ChildWin;
    public QinZiInfo ParentInfo = new QinZiInfo();
    public QinZiInfo ChildInfo = new QinZiInfo();

    void Start()
    {
        CurrentGameResult = (Int)0;
    }

    public void StartQinZiGame()
    {
        QinZiPanelLogic.m_pIns.hide = false;
        CurrentGameNum = 0;
        FinishPanelLogic.m_pIns.totalFruit = (Int)0;
        FinishPanelLogic.m_pIns.totalNumber = (Int)0;
        QinZiPanelLogic.m_pIns.ResetMainPanelShow();
        randomGameTarget();
        randomFormer();
        QinZiPanelLogic.m_pIns.ShowFirstGame(ChildInfo);
        QinZiPanelLogic.m_pIns.UpdateGoalShow(ChildInfo, true);
    }

    public void QinZiGameStart()
    {
        if (IsInQinZiMode)
        {

            // CurrentGameNum is 0 after StartQinZiGame, so the first run counts as 1 and the
            // second as 2.
            CurrentGameNum++;
            if (IsChild())
            {
                ChildInfo.RoleType = GameRunningData.m_pIns.CurHeroType;
                ChildInfo.ClothType = Singleton<SuitManager>.Instance.NowDressSuit(ChildInfo.RoleType);
            }
            else
            {
                ParentInfo.RoleType = GameRunningData.m_pIns.CurHeroType;
                ParentInfo.ClothType = Singleton<SuitManager>.Instance.NowDressSuit(ParentInfo.RoleType);
            }
        }
    }

    public void StartSecondGame()
    {
        FinishPanelLogic.m_pIns.totalFruit = (Int)0;
        FinishPanelLogic.m_pIns.totalNumber = (Int)0;
        QinZiPanelLogic.m_pIns.StartSecondQinZiGame();
        QinZiPanelLogic.m_pIns.UpdateGoalShow(ChildInfo, false);
        QinZiPanelLogic.m_pIns.ChangeQinZiStateShow(QinZiState.GOAL);
        QinZiPanelLogic.m_pIns.ShowSecondGame(ParentInfo, ChildInfo);
    }

    void randomGameTarget()
    {
        // random target
        var tTargetType = (QinZiGameTarget)(Random.Range(0, 5) + 1);
        ChildInfo.CurGoal = tTargetType;
        ParentInfo.CurGoal = tTargetType;
    
    }

    void randomFormer()
    {
        // Both structs get the same flag, and true means the child runs first; a 0 from the 0..1
        // roll picks the child.
        if (Random.Range(0, 2) == 0)
        {
            ChildInfo.IsChild = true;
            ParentInfo.IsChild = true;
        }
            
        else
        {
            ChildInfo.IsChild = false;
            ParentInfo.IsChild = false;
        }
    }

    public bool IsChild()
    {
        // && binds before ||, so with IsChild true the child runs game 1, and with it false the
        // child runs game 2; for example, IsChild false during game 1 means the parent is running.
        return ChildInfo.IsChild == true && CurrentGameNum == 1 || ChildInfo.IsChild == false && CurrentGameNum == 2;
    }


    public void RecordGrades()
    {
        if (IsChild())
        {
            ChildInfo.Result = CurrentGameResult;
            ChildInfo.Distance = FinishPanelLogic.m_pIns.TotalDistance;
        }
        else
        {
            ParentInfo.Result = CurrentGameResult;
            ParentInfo.Distance = FinishPanelLogic.m_pIns.TotalDistance;
        }
    }

    public bool QinZiHaveFinishTwoGame()
    {
        return CurrentGameNum == 2;
    }

    public void GetFinallyResult()
    {
        if ((int)ChildInfo.Result == (int)ParentInfo.Result)
        {
            // On equal results the smaller distance wins, and an exact tie in distance also goes
            // to the child.
            ChildWin = ChildInfo.Distance <= ParentInfo.Distance;
            QinZiPanelLogic.m_pIns.ShowResult(ChildWin, ChildInfo, ParentInfo);
            QinZiPanelLogic.m_pIns.ShowTimeShort( true );
        }
        else
        {
            ChildWin = ChildInfo.Result > ParentInfo.Result;
            QinZiPanelLogic.m_pIns.ShowResult(ChildWin, ChildInfo, ParentInfo);
        }
    }

    public void WhetherExceed(int _latterNum)
    {
        if (ChildInfo.IsChild)
        {
            // The first runner's stored result is the mark to beat; IsChild true means the child
            // ran first, so the parent's live count is compared against the child's result.
            if (_latterNum > ChildInfo.Result)
                QinZiPanelLogic.m_pIns.LatterExceedFormer();
        }
        else
        {
            if (_latterNum > ParentInfo.Result)
                QinZiPanelLogic.m_pIns.LatterExceedFormer(); 
        }
    }


    void OnEnable()
    {
        StudyItem.TriggerEnterHandler += qzCount;
    }

    void OnDisable()
    {
        StudyItem.TriggerEnterHandler -= qzCount;
    }

    void qzCount(StudyItemType _siType, Collider _collider)
    {
        // Only triggers touched by the player object count.
        if (!_collider.gameObject.CompareTag(CommonStr.Instance.PlayerStr))
        {
            return;
        }
        // The goal is read from ChildInfo, which randomGameTarget sets together with ParentInfo's.
        if (StudyItemTool.IsFruit(_siType) && IsInQinZiMode && ChildInfo.CurGoal == QinZiGameTarget.MOREFRUIT)
        {
            FinishPanelLogic.m_pIns.totalFruit++;
        }
        else if (StudyItemTool.IsNumer(_siType) &&IsInQinZiMode && ChildInfo.CurGoal == QinZiGameTarget.MORENUMBER)
        {
            FinishPanelLogic.m_pIns.totalNumber++;

        }

    }
}
