/*
 * Exposes one method that plays the serialized UI shake animation on request.
 */
using UnityEngine;

public class LevelFinishAnim : MonoBehaviour 
{
    [SerializeField]
    private Animation uiShakeAnim;

    /// <summary>
    /// 监听动画播放
    /// 更换地图界面上方
    /// </summary>
    public void PlayUiShakeAnim()
    {
        uiShakeAnim.Play();
    }
}
