/*
 * Popup for a lottery draw that wins nothing, with two variants: a network problem and the daily
 * draw limit being reached. Each variant activates the popup and swaps the title sprite and the
 * message text. The close click only deactivates the popup.
 */
using UnityEngine;

//PK抽奖未命中时的提示窗
public class PKLotteryFailTip : MonoBehaviour 
{	
    /// <summary>
    /// 根据抽奖失败次数填写相应次数等信息
    /// </summary>

    [SerializeField] UISprite noPriceTitle;
    [SerializeField] UILabel noPriceTxt;

    /// <summary>
    /// 请求超时（无网络）提示生成
    /// </summary>
    public virtual void  LotteryFailNet()
    {
        this.gameObject.SetActive (true);
        // The title sprite is switched by name, so the atlas must contain a sprite called
        // Text_Check.
        noPriceTitle.spriteName = "Text_Check";
        this.noPriceTxt.SetText ("咦，网络好像有问题？快去更换信号通畅的网络吧！");
    }

    /// <summary>
    /// 抽奖次数用完相关信息提示
    /// </summary>
    public virtual void  LotteryFailNum()
    {
        this.gameObject.SetActive (true);
        // The limit variant reuses the same sprite and label and only changes their content.
        noPriceTitle.spriteName = "Text_Over";
        this.noPriceTxt.SetText ("今天的抽奖次数已达到上限，请明天再来吧！");
    }

    /// <summary>
    /// 关闭相关提示窗
    /// </summary>
    public void Invoke_ClosePop()
    {
        this.gameObject.SetActive(false);
    }
}
