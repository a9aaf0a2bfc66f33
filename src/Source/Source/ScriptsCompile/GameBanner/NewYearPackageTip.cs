/*
 * Discount package popup with two modes. Before purchase it shows the purchase button and its
 * content; after purchase it shows the confirm button and its content. Close clicks notify the
 * PopPackageLogic singleton first and then hide the popup, buy clicks go to PayManager, and a
 * separate method updates the remaining count label.
 */
using UnityEngine;

public class NewYearPackageTip : MonoBehaviour
{
    [SerializeField] NGUIButton purchaseBtn;
    [SerializeField] GameObject purchaseObj;

    [SerializeField] NGUIButton confirmBtn;
    [SerializeField] GameObject confirmObj;

    [SerializeField] UILabel packageNumTxt;

    public void Invoke_CloseDiscountIconFacePackage()
    {
        // The singleton is told about the close before this object deactivates itself.
        PopPackageLogic.m_pIns.Invoke_CloseDiscountIconFacePackage();

        Hide();
    }

    public void Invoke_BuyPreferencePackage()
    {
        PayManager.m_pIns.Invoke_BuyPreferencePackage();
    }

    /// <summary>
    /// 确认购买是否有效，按钮开关
    /// </summary>
    /// <param name="_isBefore"></param>
    public void Show(bool _isBefore)
    {
        // Each pair is driven by opposite values, so exactly one of the purchase and confirm sets
        // is visible at a time.
        purchaseBtn.gameObject.SetActive(_isBefore);
        confirmBtn.gameObject.SetActive(!_isBefore);

        purchaseObj.SetActive(_isBefore);
        confirmObj.SetActive(!_isBefore);

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新新年礼包次数
    /// </summary>
    /// <param name="_isOver"></param>
    /// <param name="_showNum"></param>
    public void RefreshNewYearPackageNum(bool _isOver, int _showNum)
    {
        // When _isOver is true the label is hidden, but its text is still overwritten with
        // _showNum.
        packageNumTxt.gameObject.SetActive(!_isOver);
        packageNumTxt.SetText(_showNum);
    }
}
