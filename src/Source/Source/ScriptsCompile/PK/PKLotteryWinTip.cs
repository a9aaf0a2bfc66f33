/*
 * Popup for a winning lottery draw. InitShow fills the icon, name and count from a WheelAward,
 * showing a single box for multi-item awards and parsing the content string otherwise. The
 * go-to-mail click is forwarded to the PKLotteryView set through InitCurLotteryView.
 */
using UnityEngine;

//PK抽奖命中时的提示窗
public class PKLotteryWinTip : MonoBehaviour 
{	
    /// <summary>
    /// 根据抽奖的奖励在UI上显示相应信息
    /// </summary>

    [SerializeField] UISprite awardSpr;
    [SerializeField] UILabel awardNameTxt;
    [SerializeField] UILabel awardCountTxt;

    /// <summary>
    /// Assigned only by InitCurLotteryView, which must run before Invoke_GotoMail.
    /// </summary>
    PKLotteryView lotteryView;//PK抽奖面板

    public void InitShow(WheelAward _wheelAward)
    {
        this.gameObject.SetActive(true);
        // A multi-item award always shows one box with a count of x1, and its content string is
        // not parsed.
        if(_wheelAward.IsMultiAward)
        {
            MailAwardIconTools.m_pIns.ShowBoxIcon(ref awardSpr, ATTACHICON_TYPE.PK_AWARD);
            awardNameTxt.SetText("宝箱");
            awardCountTxt.SetText("x1");
        }
        else
        {
            // The content is read as "type:count". For example, "3:5" casts 3 to ChipType and
            // shows x5. A non-numeric type makes int.Parse throw, and text without a colon makes
            // array[1] out of range.
            string[] array =_wheelAward.AwardContent.Split (':');
            ChipType _type = (ChipType)(int.Parse (array [0]));
            MailAwardIconTools.m_pIns.SetSprite(ref awardSpr, _type, ATTACHICON_TYPE.PK_AWARD);
            //奖励的名字信息
            awardNameTxt.SetText (_type.GetDesc());
            //奖励的数量信息
            awardCountTxt.SetText ("x" + array [1]);
        }
    }

    /// <summary>
    /// 关闭相关提示窗
    /// </summary>
    public void Invoke_ClosePop()
    {
        this.gameObject.SetActive(false);
    }

    public void Invoke_GotoMail()
    {
        lotteryView.Invoke_GotoMail();
    }

    public void InitCurLotteryView(PKLotteryView _lotteryView)
    {
        lotteryView=_lotteryView;
    }
}
