/*
 * Keeps one stack of inactive instances per resource path, so the last object returned is the next
 * one borrowed. Destroy reaches only objects sitting in a pool, not ones still borrowed.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 资源对象池：按资源路径借出/归还实例，Destroy 清空全部池中对象
/// </summary>
public class PoolManager
{
	public static PoolManager Instance { get { return Singleton<PoolManager>.Instance; } }

	private Dictionary<string, Stack<GameObject>> poolMap = new Dictionary<string, Stack<GameObject>>();

	private PoolManager()
	{
	}

	public GameObject BorrowResource(string _path, bool _active)
	{
		GameObject _obj = null;
		Stack<GameObject> _pool;
		if (poolMap.TryGetValue(_path, out _pool))
		{
			// Destroyed objects compare equal to null in Unity, so stale entries are popped and
			// dropped until a live one turns up.
			while (_obj == null && _pool.Count > 0)
			{
				_obj = _pool.Pop();
			}
		}
		if (_obj == null)
		{
			// Example: "Effect/Hit" gives "Hit"; with no '/' LastIndexOf is -1, and the whole path
			// is used.
			string _name = _path.Substring(_path.LastIndexOf('/') + 1);
			GameObject _prefab = Resources.Load(_path) as GameObject;
			// 没有美术资源时用同名空物体代替
			_obj = _prefab != null ? (GameObject)Object.Instantiate(_prefab) : new GameObject();
			_obj.name = _name;
		}
		// Reused and new objects alike get the requested active state.
		_obj.SetActive(_active);
		return _obj;
	}

	public void ReturnResource(string _path, GameObject _obj)
	{
		Stack<GameObject> _pool;
		if (!poolMap.TryGetValue(_path, out _pool))
		{
			_pool = new Stack<GameObject>();
			poolMap.Add(_path, _pool);
		}
		_obj.SetActive(false);
		_pool.Push(_obj);
	}

	public void Destroy()
	{
		foreach (Stack<GameObject> _pool in poolMap.Values)
		{
			foreach (GameObject _obj in _pool)
			{
				Object.Destroy(_obj);
			}
		}
		poolMap.Clear();
	}
}
