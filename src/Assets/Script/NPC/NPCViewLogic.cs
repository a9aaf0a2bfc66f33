/*
 * Positions, scales, shows and hides the overhead HP bar. The sprite is fetched lazily from
 * MainPanelLogic, and all moving, scaling and activation apply to its parent transform. Awake
 * publishes the instance in m_pIns.
 */
using UnityEngine;

/// <summary>
/// NPC游戏过程中显示在头顶上的UI信息的逻辑
/// </summary>
public class NPCViewLogic : MonoBehaviour {

    /// <summary>
    /// 实例
    /// </summary>
    public static NPCViewLogic m_pIns;

    /// <summary>
    /// 血条最大缩放尺度
    /// </summary>
    private static float HPMaxScale = 1f;
    /// <summary>
    /// 血条最小缩放尺度
    /// </summary>
    private static float HPMinScale = 0.2f;

    private UISprite hpSprite;
    /// <summary>
    /// Mirrors the parent object's active state, so HideHP and ShowHPObj call SetActive only on an
    /// actual change; it starts true.
    /// </summary>
    private bool showHP = true;

    #region general

    void Awake()
    {
        m_pIns = this;
    }

    /// <summary>
    /// 血条
    /// </summary>
    public UISprite HPSprite
    {
        get
        {
            // Fetched on first use rather than in Awake, so MainPanelLogic only has to exist by
            // the first HP update.
            if (null == hpSprite)
            {
                hpSprite = MainPanelLogic.m_pIns.HPSprite;
            }
            return hpSprite;
        }
    }

    /// <summary>
    /// 根据世界坐标更新血条位置
    /// </summary>
    /// <param name="_pos"></param>
    public void SetHPPos(Vector3 _pos)
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(_pos);
        // Drops the main camera's depth, so the screen point is converted at zero distance from
        // the UI camera.
        pos.z = 0;
        Vector3 pos2 = UICamera.currentCamera.ScreenToWorldPoint(pos);
        HPSprite.transform.parent.position = pos2;
    }

    /// <summary>
    /// 通过更新NPC的HP值来显示HP
    /// </summary>
    /// <param name="_value">HP百分比</param>
    public void ShowHP(float _value)
    {
        // Zero hides the bar instead of drawing it empty; a nonzero value does not reactivate a
        // hidden bar, which needs ShowHPObj.
        if (0 != _value)
        {
            HPSprite.SetValue(_value);
        }
        else
        {
            HideHP();
        }
    }

    /// <summary>
    /// 更新血条显示
    /// </summary>
    /// <param name="_value">HP</param>
    /// <param name="_pos">位置</param>
    public void UpdateNPCHP(float _value, Vector3 _pos)
    {
        if (_value < 0)
        {
            HideHP();
        }
        else
        {
            // The scale shrinks as the value grows and is clamped to [0.2, 1]: 20 gives 0.5, 5
            // gives 2 capped to 1, 100 gives 0.1 raised to 0.2, and 0 gives float infinity capped
            // to 1.
            float tempValue = 10f / _value;
            if (tempValue >= HPMaxScale)
            {
                tempValue = HPMaxScale;
            }
            else if (tempValue <= HPMinScale)
            {
                tempValue = HPMinScale;
            }

            HPSprite.transform.parent.localScale = new Vector3(tempValue, tempValue, tempValue);
            SetHPPos(_pos);

        }
    }

    public void HideHP()
    {
        if (showHP)
        {
            HPSprite.transform.parent.gameObject.SetActive(false);
            showHP = false;
        }
    }

    public void ShowHPObj()
    {
        if (!showHP)
        {
            HPSprite.transform.parent.gameObject.SetActive(true);
            showHP = true;
        }
    }

    #endregion
}
