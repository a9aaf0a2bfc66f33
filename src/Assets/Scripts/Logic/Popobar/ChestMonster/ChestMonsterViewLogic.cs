/*
 * Shows the chest monster's HP bar by toggling the parent GameObject of HPSprite. The bar starts
 * hidden. SetHPPos moves the bar over a world position, and ShowHP either fills and scales it or
 * hides it when the value is 0.
 */
using UnityEngine;

/// <summary>
/// 宝箱怪Hp条的显示逻辑
/// </summary>
public class ChestMonsterViewLogic : MonoBehaviour {

	public UISprite HPSprite;
	
	/// <summary>
	/// 首次暂停时，延时隐藏HP条时间控制
	/// </summary>
	private bool period1Flag;
	
	/// <summary>
	/// Set in Awake, so the last instance to awaken is the one reached through m_pIns.
	/// </summary>
	public static ChestMonsterViewLogic m_pIns = null;
	// Use this for initialization
	void Awake () {
		m_pIns = this;
	}
	void Start()
	{
		reset();
	}
	private void reset()
	{
		init();
		ResetPeriod1Flag();
	}
	public void ResetPeriod1Flag()
	{
		period1Flag = false;
	}
	private void init()
	{
		HideHP();
	}
	/// <summary>
	/// Hide HP.连打过时隐藏Hp
	/// </summary>
	public void HideHP()
	{
		// Deactivates the parent, not just the sprite, so the whole bar disappears.
		HPSprite.transform.parent.gameObject.SetActive(false);
	}
	/// <summary>
	/// 设置hp锚点--宝箱怪位置
	/// </summary>
	/// <param name="_pos">宝箱怪位置</param>
	public void SetHPPos(Vector3 _pos)
	{
		// Converts through screen space: main camera world position to screen point, depth set to
		// 0, then back to world space through the active UI camera.
		Vector3 tempPos = Camera.main.WorldToScreenPoint(_pos);
		tempPos.z = 0;
		Vector3 tempPos2 = UICamera.currentCamera.ScreenToWorldPoint(tempPos);
		HPSprite.transform.parent.position =tempPos2;
	}
	/// <summary>
	/// 显示怪物的HP
	/// </summary>
	/// <param name="_value">HP值</param>
	/// <param name="_scale">缩放值--跟进度相关</param>
	public void ShowHP(float _value, float _scale)
	{
		if(_value != 0)
		{
			HPSprite.transform.parent.gameObject.SetActive(true);
			HPSprite.SetValue(_value);
			// Caps the scale at 2.5 with no lower bound; a value of 3.1 becomes 2.5, while 0.5
			// stays 0.5.
			if(_scale >= 2.5f)
			{
				_scale = 2.5f;
			}
			HPSprite.transform.parent.localScale = new Vector3(_scale, _scale, _scale);
		}else
		{
			HideHP();
		}
	}
}
