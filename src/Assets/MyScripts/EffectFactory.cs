/*
 * Spawns effects through PoolManager, keying each pool by "Effect/" plus the EFFECT_TYPE name.
 * Effects go back to the same pool after a delay, run as a coroutine on this component. Preload
 * borrows one inactive instance per type and returns it at once, so every pool starts with one
 * ready instance.
 */
using UnityEngine;
using System;
using System.Collections;
/// <summary>
/// 特效工厂：按 EFFECT_TYPE 从对象池取 Resources/Effect/类型名 的特效，自动回收的在 AUTO_RECYCLE_TIME 后放回池中
/// </summary>
public class EffectFactory : MonoBehaviour
{
	public static EffectFactory m_pInstance { get { return Singleton<EffectFactory>.Instance; } }

	private const string EFFECT_PATH = "Effect/";
	/// <summary>
	/// 自动回收特效的时长（同 FxBase.DestroyTime 的默认值）
	/// </summary>
	private const float AUTO_RECYCLE_TIME = 3f;

	public void Preload()
	{
		foreach (EFFECT_TYPE _type in Enum.GetValues(typeof(EFFECT_TYPE)))
		{
			PoolManager.Instance.ReturnResource(EFFECT_PATH + _type, PoolManager.Instance.BorrowResource(EFFECT_PATH + _type, false));
		}
	}

	public GameObject CreateEffect(EFFECT_TYPE _type, bool _autoRecycle = false)
	{
		return CreateEffect(_type, Vector3.zero, Quaternion.identity, _autoRecycle);
	}

	public GameObject CreateEffect(EFFECT_TYPE _type, Vector3 _pos, Quaternion _rot, bool _autoRecycle = false)
	{
		GameObject _effect = PoolManager.Instance.BorrowResource(EFFECT_PATH + _type, true);
		// A pooled object may still have a parent; detaching it makes the given position and
		// rotation world values.
		_effect.transform.parent = null;
		_effect.transform.position = _pos;
		_effect.transform.rotation = _rot;
		if (_autoRecycle)
		{
			RecycleEffectObj(_effect, AUTO_RECYCLE_TIME);
		}
		return _effect;
	}

	public void RecycleEffectObj(GameObject _effect, float _delay)
	{
		StartCoroutine(recycle(_effect, _delay));
	}

	private IEnumerator recycle(GameObject _effect, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if (_effect != null)
		{
			_effect.transform.parent = null;
			// The pool is found by the object's name, which matches the type because
			// BorrowResource names each new instance after the last segment of its path.
			PoolManager.Instance.ReturnResource(EFFECT_PATH + _effect.name, _effect);
		}
	}
}
