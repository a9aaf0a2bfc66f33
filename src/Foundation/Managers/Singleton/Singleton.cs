/*
 * Lazily builds and caches one instance per type: MonoBehaviour types reuse one found in the scene
 * or are added to a new persistent GameObject, and other classes use their parameterless
 * constructor, even a private one.
 */
using System;
using UnityEngine;
/// <summary>
/// 单例：普通类用其私有构造函数创建；MonoBehaviour 先找场景中已有的，否则挂到自己的GameObject上并跨场景保留
/// </summary>
public static class Singleton<T> where T : class
{
	private static T m_pIns;

	public static T Instance
	{
		get
		{
			// The second test also rebuilds when the cached Unity object was destroyed, because
			// such an object compares equal to null.
			if (m_pIns == null || (m_pIns is UnityEngine.Object && (UnityEngine.Object)(object)m_pIns == null))
			{
				if (typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
				{
					m_pIns = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
					if (m_pIns == null)
					{
						GameObject go = new GameObject("Singleton_" + typeof(T).Name);
						UnityEngine.Object.DontDestroyOnLoad(go);
						m_pIns = go.AddComponent(typeof(T)) as T;
					}
				}
				else
				{
					m_pIns = (T)Activator.CreateInstance(typeof(T), true);
				}
			}
			return m_pIns;
		}
	}
}
