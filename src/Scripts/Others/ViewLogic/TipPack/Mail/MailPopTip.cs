/*
 * Holds the mail tool's two pops, the receive-all result and the delete-all confirmation, which
 * can be toggled by the setters or closed by the buttons.
 */
using UnityEngine;

public class MailPopTip : MonoBehaviour 
{
    [SerializeField]
    private GameObject receiveAllAwardPop;
    [SerializeField]
    private GameObject deleteAllReadPop;

    void Awake()
    {
        // Both pops are registered in Awake, so PopPackageLogic.m_pIns must already exist when
        // this component wakes.
        PopPackageLogic.m_pIns.RegistTip(receiveAllAwardPop);
        PopPackageLogic.m_pIns.RegistTip(deleteAllReadPop);
    }

    // 取消全删
    public void Invoke_CancleDeleteAllCheckedMail()
    {
        MailViewManager.m_pIns.RefreshShow();
        SoundController.m_pIns.PlaySoundByName("Button");
        deleteAllReadPop.SetActive(false);
    }

    // 确认全删
    public void Invoke_ConfirmDeleteAllCheckedMail()
    {
        // The cancel handler is passed as both the success and the fail callback, so either
        // outcome refreshes the mail view, plays the button sound and hides the pop.
        Singleton<MailManager>.Instance.DeleteAllCheckedMail(this.Invoke_CancleDeleteAllCheckedMail, this.Invoke_CancleDeleteAllCheckedMail);
    }

    // 关闭
    public void Invoke_CloseAcceptAllSuccessPop()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        receiveAllAwardPop.SetActive(false);
    }

    public void SetReceiveTipShow(bool _state)
    {
        receiveAllAwardPop.SetActive(_state);
    }

    public void SetDeleteTipShow(bool _state)
    {
        deleteAllReadPop.SetActive(_state);
    }
}
