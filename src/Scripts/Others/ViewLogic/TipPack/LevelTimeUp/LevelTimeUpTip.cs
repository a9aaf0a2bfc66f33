/*
 * Level time-up tip: Show writes the remaining seconds and starts the level-lose tutorial, and OK
 * ends the run and opens the level-finish panel.
 */
using UnityEngine;

public class LevelTimeUpTip : MonoBehaviour 
{
    [SerializeField]
    private UILabel timeTxt;
    
    public void Show(int _time)
    {
        timeTxt.SetText(_time + "秒");
        gameObject.SetActive(true);

        Singleton<UpgradeTutorial>.Instance.LevelLoseTutorial(null);
    }

	public void Invoke_OK()
	{
        // Order: mark the death, swap panels, compute the score, record the failed level,
        // initialise the finish panel as a loss, then clear pooled objects.
        GameUIController.m_pIns.RealDeath();
        UILogic.m_pIns.ExPanel();
        UILogic.m_pIns.RegistPanel(PANEL_NAME.LEVELFINISH_PANEL, "LevelFinishPanel");
        UILogic.m_pIns.BringIn(PANEL_NAME.LEVELFINISH_PANEL);
        GameUIController.m_pIns.ComputeScore(false);
        Singleton<LevelRunningInfoManager>.Instance.FailLevel(LevelStatistic.m_pIns.CurLevelRunningInfo);
        LevelFinishPanel.m_pIns.Init(false);
        PoolManager.Instance.Destroy();

        gameObject.SetActive(false);

        SoundController.m_pIns.PlaySoundByName("Button");
    }
}
