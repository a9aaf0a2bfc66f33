/*
 * Lazily created process-wide instance whose constructor builds the ChipConfig. Access goes
 * through m_pIns, which uses double-checked locking so the lock is taken only while no instance
 * exists yet.
 */
using UnityEngine;

/// <summary>
/// hero 碎片-管理类
/// </summary>
public class ChipManager
{
	private ChipManager()
	{
		init();
	}

	private static readonly object lockHelper = new object();
	private static ChipManager _pIns = null;

	/// <summary>
	/// 碎片信息集合
	/// </summary>
	public ChipConfig ConfigInfo {
		get;
		protected set;
	}

	public static ChipManager m_pIns
	{
		get 
		{
			// 双重检查：只在实例为空时才加锁，避免每次访问都加锁
			if (_pIns == null)
			{
				lock (lockHelper)
				{
					//防止当其中一个线程已经执行时，另外一个线程已经进来了。
					if (_pIns == null)
					{
						_pIns = new ChipManager();
					}
				}
			}
			
			return _pIns;
		}
		private set 
		{
		}
	}

	private void init()
	{
		// ConfigInfo is set once, when the single instance is built.
		ConfigInfo = new ChipConfig();
	}
}
