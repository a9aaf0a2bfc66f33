using UnityEngine;

public class RankAskTip : MonoBehaviour
{
    FinishPanelLogic finiPanelLogic;

    public void Init(FinishPanelLogic _finiPanelLogic)
    {
        finiPanelLogic = _finiPanelLogic;
    }

    public void Show(bool _state)
    {
        gameObject.SetActive(_state);
    }

    public void Invoke_Yes()
    {
        finiPanelLogic.Inovke_EnterRankYes();
    }

    public void Invoke_No()
    {
        finiPanelLogic.Invoke_EnterRankNo();
    }
}
