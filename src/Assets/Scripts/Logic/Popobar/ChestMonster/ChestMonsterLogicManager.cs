/*
 * Spawns one chest monster from the prefabs set in the editor and keeps the config entries whose
 * IDs were requested. It forwards distance, pause and update calls to the spawned
 * ChestMonsterLogic and to the ChestMonsterControl on the same GameObject. Awake must run first,
 * because it sets m_pIns and the control reference. SomeInit then fills ChestMonsterInfoMap and
 * spawns the instance, and only after that can ChanageChestMonsterInfo find configs.
 * DriveUpdateDistance, PauseGame and CallUpdate do nothing until an instance exists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameLogicNew;

/// <summary>
/// 宝箱怪 信息管理 负责 怪物图片 类型配置 步频配置  掉落配置 一代来说其实可以不用
/// </summary>
public class ChestMonsterLogicManager : MonoBehaviour {
	// begin 需要在编辑器下设置的
	/// <summary>
	/// 宝箱怪预制
	/// </summary>
	public List<GameObject> ChestMonsterPrefabLst;
	/// <summary>
	/// The chest monster prefab lst bak.获取没有被播过的宝箱怪
	/// </summary>
	private List<GameObject> chestMonsterPrefabLstBak;
    /// <summary>
    /// 那个黄色的有颗星的怪物的死亡动画
    /// </summary>
	public List<GameObject> ExRewardPrefabLst;
	// end 需要在编辑器下设置的

	/// <summary>
	/// The cur chest monster control.控制 宝箱怪 射击和开始生成的脚本
	/// </summary>
	[HideInInspector]
	public ChestMonsterControl CurChestMonsterControl;

	/// <summary>
	/// The cur chest monster object.生成的宝箱怪实例
	/// </summary>
	[HideInInspector]
	public GameObject CurChestMonsterObj;
	/// <summary>
	/// The cur chest monster logic.当前宝箱怪的 脚本引用
	/// </summary>
	[HideInInspector]
	public ChestMonsterLogic CurChestMonsterLogic;

	/// <summary>
	/// The chest monster info map.获取宝箱怪通过id对应的配置信息
	/// </summary>
	public Dictionary<int,ChestMonsterInfo> ChestMonsterInfoMap;
	/// <summary>
	/// The chest monster identifier.作用不大 从指定值开始
	/// </summary>
	private int chestMonsterId;
	
	/// <summary>
	/// 初始化宝箱怪类型信息
	/// </summary>
	public IDictionary<StudyItemType,int> SITypePreMap;
	/// <summary>
	/// Runs when Unity creates the component. It maps each of the 21 listed StudyItemType values to
	/// a consecutive index from 0 to 20.
	/// </summary>
	public ChestMonsterLogicManager ()
	{
			chestMonsterPrefabLstBak = new List<GameObject>();

			SITypePreMap = new Dictionary<StudyItemType, int> 
			{
				{StudyItemType.ONE,0},
				{StudyItemType.TWO,1},
				{StudyItemType.THREE,2},
				{StudyItemType.FOUR,3},
				{StudyItemType.FIVE,4},
				{StudyItemType.SIX,5},
				{StudyItemType.SEVEN,6},
				{StudyItemType.EIGHT,7},
				{StudyItemType.NINE,8},
				{StudyItemType.TEN,9},
				{StudyItemType.APPLE_GREEN,10},
				{StudyItemType.APPLE_GOLDEN,11},
				{StudyItemType.APPLE_RED,12},
				{StudyItemType.BANARA,13},
				{StudyItemType.CHERRY,14},
				{StudyItemType.PEAR,15},
				{StudyItemType.WATERMELON,16},
				{StudyItemType.WATERMELON_HALF,17},
				{StudyItemType.Coin,18},
				{StudyItemType.Gem,19},
				{StudyItemType.YellowStar,20},
			};
	}
	/// <summary>
	/// Assigned in Awake, so the last manager to awaken is the one other code reaches.
	/// </summary>
	public static ChestMonsterLogicManager m_pIns = null;

	// Use this for initialization
	void Awake () 
	{
		m_pIns = this;
		CurChestMonsterControl = GetComponent<ChestMonsterControl>();
	}
	// 重置 这样重用的时候才会循环作用于下一个宝箱怪
	private void reset()
	{
		// Starting from 0 makes the first call to selectChestMonster return 1.
		chestMonsterId = 0;
		
		ChestMonsterLogic.IsChestMonsterTime = false;
		
		chestMonsterPrefabLstBak.Clear();
		// The working list is refilled from the editor list on each reset, so it always begins
		// with the first editor prefab.
		chestMonsterPrefabLstBak.AddRange(ChestMonsterPrefabLst);
	}
	// 宝箱怪 正序获取
	private GameObject getChestMonster()
	{
		GameObject tempChestMonster = null;
		// Always takes index 0 and returns null when the list is empty.
		if (chestMonsterPrefabLstBak.Count > 0)
		{
			tempChestMonster = chestMonsterPrefabLstBak[0];
		}		
		return tempChestMonster;
	}
	// 实例化一个宝箱怪
	private void initChestMonster()
	{
		// 获取可用的东西的
		GameObject tempChestMonster =　getChestMonster ();
		// With no prefab available, any existing instance and logic are left as they are.
		if (tempChestMonster == null) 
		{
			return;
		}
		if (CurChestMonsterObj != null) 
		{
			// The old instance is destroyed before its replacement is created, so only one monster
			// exists under this transform.
			Destroy(CurChestMonsterObj);
		}
		CurChestMonsterObj = Instantiate(tempChestMonster) as GameObject;
		CurChestMonsterObj.transform.parent = transform;
		CurChestMonsterLogic = CurChestMonsterObj.GetComponent<ChestMonsterLogic>();
		// 设置宝箱怪位置
		CurChestMonsterObj.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		CurChestMonsterObj.transform.localPosition = new Vector3(0, -0.4f, 0);
		// In level mode, each key is applied in turn. Every call sets chestMonsterId to that key
		// and re-initialises the logic, so the last key enumerated becomes the active config; with
		// keys {3, 5}, Init runs with 3 and then with 5.
		if(Singleton<LevelTargetManager>.Instance.IsInLevelModel){	
			foreach(int key in ChestMonsterInfoMap.Keys)
				ChanageChestMonsterInfo(key);
		}
	}

	public void SomeInit(List<int> monstIds)
	{
		// Filters the global config down to the requested IDs. Iteration runs over the config
		// values, so a duplicate ID in monstIds is added only once.
		ChestMonsterInfoMap = new Dictionary<int, ChestMonsterInfo>();
		foreach(var item in Singleton<ChestMonsterManager>.Instance.ChestMonsterConfig.ChestMonsterInfoMap.Values)
		{
			if( monstIds.Contains(item.Id)){				
				ChestMonsterInfoMap.Add(item.Id,item);
			}
		}			
		// If no ID matched, nothing is reset or respawned.
		if(ChestMonsterInfoMap.Count != 0)
		{
			reset ();		
			initChestMonster ();
		}
	}

	/// <summary>
	/// 选怪 作用不大 从上一次记录的位置开始
	/// </summary>
	private int selectChestMonster()
	{
		// Cycles from 1 to Count. For example, with Count 3 the values go 1, 2, 3, then back to 1.
		// These numbers only hit config entries whose keys are exactly 1..Count.
		++chestMonsterId;
		if (chestMonsterId > ChestMonsterInfoMap.Count)
		{
			chestMonsterId = 1;
		}
		return chestMonsterId;
	}
	/// <summary>
	/// 切换宝箱怪
	/// </summary>
	/// <param name="monstId">宝箱怪ID</param>
	public void ChanageChestMonsterInfo(int monstId = 0)
	{		
		// In level mode the given ID is used, and -1 means take the next one in the cycle. Outside
		// level mode the argument is ignored and the cycle always advances.
		if(Singleton<LevelTargetManager>.Instance.IsInLevelModel){
			chestMonsterId = monstId;
			if(chestMonsterId == -1){
				selectChestMonster();
			}
		}else{
			selectChestMonster();
		}
		//检查是够存在这只怪物，有的话初始化
		if (ChestMonsterInfoMap.ContainsKey(chestMonsterId))
		{

			// The logic is configured first, then the control, then the monster is prepared to
			// start, and finally its statistics and collection totals are cleared.
			CurChestMonsterLogic.Init(this, ChestMonsterInfoMap[chestMonsterId]);
			CurChestMonsterControl.Init(this);
			CurChestMonsterLogic.PrepareChestMonsterStart();
			CurChestMonsterLogic.CurStatisticsInfo.Reset();
			CurChestMonsterLogic.CurCollectionInfo.Reset();
		}
	}
	
	/// <summary>
	/// 驱动宝箱怪不同阶段
	/// </summary>
	/// <param name="_deltaDistance">人物前进量</param>
	public void DriveUpdateDistance(float _deltaDistance)
	{
		// Null until SomeInit has spawned an instance.
		if(CurChestMonsterLogic == null)
		{
			return;
		}
		CurChestMonsterLogic.DriveStartAppear(_deltaDistance);
		// Passes the role's world position and the monster's world position.
		CurChestMonsterLogic.DriveUpdate(RoleControl.m_pIns.transform.position, CurChestMonsterLogic.transform.position);
	}

	/// <summary>
	/// 暂停游戏
	/// </summary>
	public void PauseGame(bool _state)
	{
		if(CurChestMonsterLogic == null)
		{
			return;
		}
		CurChestMonsterLogic.PauseGame(_state);
		CurChestMonsterControl.PauseGame(_state);
	}
	/// <summary>
	/// 驱动宝箱怪的update
	/// </summary>
	public void CallUpdate()
	{
		if (CurChestMonsterLogic == null)
		{
			return;
		}
		CurChestMonsterControl.CallUpdate();
	}
}
