/*
 * Holds the chest monster config and creates it lazily on first access. ChestMonsterLogicManager
 * reaches it through Singleton<ChestMonsterManager>.Instance, and the creation step takes no lock.
 */
using UnityEngine;

/// <summary>
/// 宝箱怪 管理类
/// </summary>
public class ChestMonsterManager
{
	private ChestMonsterConfig chestMonsterConfig;
	private ChestMonsterManager()
	{

	}

	public ChestMonsterConfig ChestMonsterConfig
	{
		get
		{
			if (chestMonsterConfig == null)
			{
				chestMonsterConfig = new ChestMonsterConfig();
			}
			return chestMonsterConfig;
		}
	}
	
}
