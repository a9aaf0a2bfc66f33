/*
 * Shows a buff gain as "+value" on the label and stores the length of the attached Animation's
 * clip in AnimLength, so callers can read it.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.Animation))]
public class BuffTipAnim : MonoBehaviour
{
    public UILabel BuffValueTxt; //使用道具获得的buff数值
    public Animation Anim; //该强化动画相关的动画组件

    public float AnimLength
    {
        get;
        private set;
    }

    /// <summary>
    /// 设置动画相关的属性
    /// </summary>
    /// <param name="_buffValue"></param>
    public void SetBuff(int _buffValue)
    {
        BuffValueTxt.SetText("+" + _buffValue);
        AnimLength = Anim.clip.length;
    }

}
