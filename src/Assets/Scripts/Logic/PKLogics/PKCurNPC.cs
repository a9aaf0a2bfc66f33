using System;
using UnityEngine;

/// <summary>
/// 当局PK敌人
/// </summary>
[System.Serializable]
public class PKCurNPC
{
	#region 属性

	/// <summary>
	/// NPCLevel
	/// </summary>
	public int NPCLevel;

	/// <summary>
	/// NPC类型
	/// </summary>
	public PKNPCType NPCType4ThisTurn { get; private set; }

	/// <summary>
	/// NPC对象引用
	/// </summary>
	public GameObject NPC4ThisTurn { get; private set; }

	/// <summary>
	/// 属性
	/// </summary>
	public NPCProperty CurProperty { get; private set; }

	/// <summary>
	/// 设置
	/// </summary>
	public NPCSetting CurSetting { get; private set; }

	/// <summary>
	/// 统计信息
	/// </summary>
	public PKStatisticsInfo CurStatisticsInfo { get; private set; }

	/// <summary>
	/// 收集信息
	/// </summary>
	public PKItemCollectionManager CurCollectionInfo { get; private set; }

	#endregion

	#region 构造器

	/// <summary>
	/// 构造器
	/// </summary>
	public PKCurNPC(PKNPCType _type, GameObject _obj, int _level)
	{
		NPCType4ThisTurn = _type;
		NPC4ThisTurn = _obj;
		NPCLevel = _level;

		// Statistics start at zero and the collection manager exists from construction, so coin
		// buffs can add to Gold at once. CurProperty and CurSetting stay null until their setters
		// run.
		CurStatisticsInfo = new PKStatisticsInfo(0, 0, 0, 0, 0);
		CurCollectionInfo = new PKItemCollectionManager();
	}

	#endregion

	#region 方法

	/// <summary>
	/// 回收NPC
	/// </summary>
	public void RecycleNPC()
	{
		// Only drops this reference; the GameObject is not destroyed here, and type, level and
		// statistics are kept.
		NPC4ThisTurn = null;
	}

	/// <summary>
	/// 设置PorpertyInfo
	/// </summary>
	/// <param name="_info">info</param>
	public void SetPropertyInfo(NPCProperty _info)
	{
		CurProperty = _info;
	}

	/// <summary>
	/// 设置设置信息
	/// </summary>
	/// <param name="_info">info</param>
	public void SetSettingInfo(NPCSetting _info)
	{
		CurSetting = _info;
	}

	/// <summary>
	/// 设置统计信息
	/// </summary>
	/// <param name="_info">info</param>
	public void SetStatisticsInfo(PKStatisticsInfo _info)
	{
		// Replaces the object, so later coin buffs add to the new one.
		CurStatisticsInfo = _info;
	}

	/// <summary>
	/// 设置收集信息
	/// </summary>
	/// <param name="_info">info</param>
	public void SetCollectionInfo(PKItemCollectionManager _info)
	{
		CurCollectionInfo = _info;
	}

	#endregion
}
