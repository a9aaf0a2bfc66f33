/*
 * Builds the road that floats at sky height, holding a current road and a next road that starts
 * where the current road's left-turn vector ends. CreateFirstRoad builds both roads. Each
 * MoveToDirection promotes the next road to current, recomputes the start point and builds a new
 * next road. In level mode road ids come from the level road config; otherwise roads are picked at
 * random by type, road count and difficulty. Roads that are left behind pass through two queues
 * before their pieces go back to SceneManager's pool, and every placed section is tracked in
 * RoadLst for collider toggling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneBuilder4Plane : MonoBehaviour{
	/// <summary>
	/// Every road root is forced to this world y after placement, whatever height roadPos carries.
	/// </summary>
	public static readonly float SkyHeight = 14f;
	private float m_CurrentRoadAngle = 0f;
	public CreateRoadInfo m_CurrentRoad = new CreateRoadInfo();
	public CreateRoadInfo m_NextLeftRoad = new CreateRoadInfo();
	public Vector3 m_CurrentRoadPoint = Vector3.zero;
	public Vector3 m_NextLeftRoadPoint = Vector3.zero;
	private bool m_bEnableHelpCollider = false;
	public int m_RoadID = 0;
	public int m_RoadNum = 0;
	/// <summary>
	/// This is a two-stage disposal queue. A road left on one move sits here, moves to
	/// m_DestroyObjList on the next move and is recycled on the move after that.
	/// </summary>
	private List<GameObject> m_LastObjList = new List<GameObject>();
	private List<GameObject> m_DestroyObjList = new List<GameObject>();
	private RoadHardLevel m_HardLevel = RoadHardLevel.ROAD_SIMPLE;
	/// <summary>
	/// Holds every section object placed by BuildRoad, so collider broadcasts can reach them.
	/// GameObjectList removes entries when their objects are recycled.
	/// </summary>
	private IList<GameObject> RoadLst = new List<GameObject>();
	void Start () {
		Reset();
	}

	/// <summary>
	/// Resets placement and counters only and leaves the road objects and lists alone, which is why
	/// ClearAllRoads recycles everything before calling this.
	/// </summary>
	public void Reset(){
		m_CurrentRoadPoint = Vector3.zero;
		m_NextLeftRoadPoint = Vector3.zero;
		m_CurrentRoadAngle= 0f;
		m_bEnableHelpCollider = false;
		
		m_HardLevel = RoadHardLevel.ROAD_SIMPLE;
		m_RoadID = 0;
		m_RoadNum = 0;
	}
	
	/// <summary>
	/// The counter increments before use, so the first road built after Reset is named ROAD1.
	/// BuildRoad's ref overload tests for m_RoadID being 1 to detect that first road.
	/// </summary>
	private string GetRoadID(){
		m_RoadID ++;
		return "ROAD" + m_RoadID;		
	}
	
	/// <summary>
	/// Builds the current road at _curRoadPoint and the next road where its left-turn vector ends.
	/// It returns the first road's world position, with y already at SkyHeight, only when this is
	/// the first road since Reset; otherwise it returns Vector3.zero.
	/// </summary>
	public Vector3 CreateFirstRoad(Vector3 _curRoadPoint,float _roadLength = 500f){
		if( Singleton<LevelTargetManager>.Instance.IsInLevelModel )
		{
			m_CurrentRoadPoint = _curRoadPoint;
			Vector3 _pos = Vector3.zero;
			m_RoadNum ++;
			RoadInfo roadInfo = RoadInfoManager.GetSingleton().GetRoadInfo((RoadID)Singleton<LevelRoadConfigManager>.Instance.GetNextRoadId(true));
			m_CurrentRoad.m_ID = roadInfo.m_ID;
			m_CurrentRoad.m_Obj = BuildRoad(roadInfo.m_ID,m_CurrentRoadPoint,m_CurrentRoadAngle,ref _pos);
			// This must run after m_CurrentRoad.m_ID is set, because it reads that road's
			// left-turn vector to place the next road.
			UpdateNextPoint();
			this.m_RoadNum ++;
			roadInfo = RoadInfoManager.GetSingleton().GetRoadInfo((RoadID)Singleton<LevelRoadConfigManager>.Instance.GetNextRoadId(true));
			m_NextLeftRoad.m_ID = roadInfo.m_ID;
			m_NextLeftRoad.m_Obj = BuildRoad(roadInfo.m_ID,m_NextLeftRoadPoint,m_CurrentRoadAngle - 90);
			return _pos;
		}
		else
		{
			m_CurrentRoadPoint = _curRoadPoint;
			Vector3 _pos = Vector3.zero;
			m_RoadNum ++;
			// Outside level mode the first road is requested as ROAD_LEFT and the second as
			// ROAD_RIGHT. m_RoadNum is incremented before each request, so they get 1 and 2 after
			// a Reset.
			RoadInfo roadInfo = RoadInfoManager.GetSingleton().GetRandomRoad4Plane(RoadType.ROAD_LEFT,m_RoadNum,m_HardLevel);
			m_CurrentRoad.m_ID = roadInfo.m_ID;
			m_CurrentRoad.m_Obj = BuildRoad(roadInfo.m_ID,m_CurrentRoadPoint,m_CurrentRoadAngle,ref _pos);
			UpdateNextPoint();
			this.m_RoadNum ++;
			roadInfo = RoadInfoManager.GetSingleton().GetRandomRoad4Plane(RoadType.ROAD_RIGHT,m_RoadNum,m_HardLevel);
			m_NextLeftRoad.m_ID = roadInfo.m_ID;
			m_NextLeftRoad.m_Obj = BuildRoad(roadInfo.m_ID,m_NextLeftRoadPoint,m_CurrentRoadAngle - 90);
			return _pos;
		}
	}
		
	/// <summary>
	/// Builds a replacement next road at m_NextLeftRoadPoint. In level mode type is not used and
	/// the id comes from the level config.
	/// </summary>
	private void  CreateNextRoad(RoadType type){
		if( Singleton<LevelTargetManager>.Instance.IsInLevelModel )
		{
			RoadInfo roadInfo = RoadInfoManager.GetSingleton().GetRoadInfo((RoadID)Singleton<LevelRoadConfigManager>.Instance.GetNextRoadId(true));
			m_NextLeftRoad.m_ID = roadInfo.m_ID;
			m_NextLeftRoad.m_Obj = BuildRoad(m_NextLeftRoad.m_ID,m_NextLeftRoadPoint, m_CurrentRoadAngle);
		}
		else
		{
			RoadInfo roadInfo = RoadInfoManager.GetSingleton().GetRandomRoad4Plane(type,m_RoadNum,m_HardLevel);
			m_NextLeftRoad.m_ID = roadInfo.m_ID;
			m_NextLeftRoad.m_Obj = BuildRoad(m_NextLeftRoad.m_ID,m_NextLeftRoadPoint, m_CurrentRoadAngle);
		}
	}
	
	/// <summary>
	/// Turns this builder's own transform to m_CurrentRoadAngle about y and uses that rotation to
	/// carry the road's left-turn vector into world space. The next point is the current point plus
	/// that offset. If the road is missing, it logs and leaves m_NextLeftRoadPoint unchanged.
	/// </summary>
	private void UpdateNextPoint(){
		RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(m_CurrentRoad.m_ID);
    	if (info == null) {
			Debug.LogError("null == info");
			return;
		}
		Quaternion rot = Quaternion.AngleAxis(m_CurrentRoadAngle,Vector3.up);
		this.transform.localRotation = rot;
		Vector3 left = info.CalLeftTurnVector();
		left = this.transform.TransformDirection(left);
		m_NextLeftRoadPoint = m_CurrentRoadPoint + left;
	}
	
	
	private void AddToLastObjList(CreateRoadInfo info){
		if(info == null || null == info.m_Obj) return;
		m_LastObjList.Add(info.m_Obj);
	}
	
	
	/// <summary>
	/// Recycles the roads queued on the previous call, then queues the ones left since then,
	/// skipping nulls. Example: road A is left on move 1 and enters m_LastObjList. On move 2 it
	/// moves here, and on move 3 it is recycled.
	/// </summary>
	private void DestroyObj(){ 
		for(int i = 0 ; i < m_DestroyObjList.Count; i ++){
			GameObjectList(m_DestroyObjList[i]);
		}
		
		m_DestroyObjList.Clear();		
		for(int i = 0 ; i < m_LastObjList.Count;i ++){
			if(null == m_LastObjList[i]) continue;
			m_DestroyObjList.Add(m_LastObjList[i]);	
		}
		m_LastObjList.Clear();
		
	}
	
	/// <summary>
	/// Children are collected first because detaching them inside the loop would shift the GetChild
	/// indices. A child tagged CEmpty counts as a container: its own children are recycled along
	/// with it, one level deep. The root itself is destroyed, not pooled.
	/// </summary>
	private void GameObjectList(GameObject gameobj){
		if(gameobj == null ) return ;
		List<GameObject> childobjarr = new List<GameObject>();
		for(int i = 0; i < gameobj.transform.childCount; i ++){
			Transform node = gameobj.transform.GetChild(i);
			if(node.tag != "CEmpty")
			{
				childobjarr.Add(node.gameObject);
			}
			else
			{
				for(int j = 0; j < node.transform.childCount; j ++)
				{
					childobjarr.Add(node.GetChild(j).gameObject);
				}
				childobjarr.Add(node.gameObject);
			}
			
		}
		for(int i = 0; i < childobjarr.Count; i ++){
			childobjarr[i].transform.parent = null;
			// Removing the object from RoadLst keeps collider broadcasts off objects that are back
			// in the pool.
			RoadLst.Remove(childobjarr[i]);
			SceneManager.m_pIns.RecycleGameObject(childobjarr[i]);
		}
		Object.Destroy(gameobj);
	}
	
	/// <summary>
	/// Order matters here. DestroyObj must run before the current road is queued, and
	/// UpdateNextPoint needs the promoted current road before CreateNextRoad builds at the new
	/// point.
	/// </summary>
	public void MoveToDirection(ROLE_ACTION act){
		m_RoadNum ++;
		DestroyObj();
		AddToLastObjList(m_CurrentRoad);
		RoadType type;
		type = RoadType.ROAD_LEFT;
		m_CurrentRoadPoint = m_NextLeftRoadPoint;
		m_CurrentRoad.Copy(m_NextLeftRoad);
		UpdateNextPoint();
		CreateNextRoad(type);
	}
	
	/// <summary>
	/// Takes a pooled empty by the prefab's tag or instantiates one, then resets it to the origin,
	/// identity rotation and unit scale. Callers can then treat world positions set on its children
	/// as local offsets.
	/// </summary>
	private GameObject GetEmptyObj(){
		GameObject emptyObj = PrefabInterface.m_pIns.m_EmptyObj as GameObject;
		GameObject obj = SceneManager.m_pIns.GetGameObj(emptyObj.tag);
		if(obj == null)
		{
			obj = (GameObject)GameObject.Instantiate(PrefabInterface.m_pIns.m_EmptyObj,Vector3.zero,Quaternion.identity);
		}
		obj.SetActive(true);
		obj.transform.position = Vector3.zero;
		obj.transform.rotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		return obj;
	}
	
	/// <summary>
	/// Receivers are optional, so sections without a SetColliderDisable handler are passed over
	/// silently.
	/// </summary>
	public void DeactiveCollider()
	{
		for(int i = 0; i < RoadLst.Count; i ++)
		{
			RoadLst[i].BroadcastMessage("SetColliderDisable", SendMessageOptions.DontRequireReceiver);	
		}
		
	}
	
	/// <summary>
	/// Works like DeactiveCollider but broadcasts SetColliderEnable.
	/// </summary>
	public void ActiveCollider()
	{
		for(int i = 0; i < RoadLst.Count; i ++)
		{
			RoadLst[i].BroadcastMessage("SetColliderEnable", SendMessageOptions.DontRequireReceiver);	
		}
		
		
	}
	
	/// <summary>
	/// Only the first road built since Reset (m_RoadID 1) writes _initPos. Later calls leave it as
	/// the caller passed it.
	/// </summary>
	private GameObject BuildRoad(RoadID id, Vector3 roadPos,float angle, ref Vector3 _initPos){
		GameObject _obj = BuildRoad(id,roadPos, angle);
		if(this.m_RoadID == 1)
			_initPos = _obj.transform.position;
		return _obj;
	}
	
	/// <summary>
	/// Returns null when the id has no RoadInfo. Otherwise it builds a root with one child holding
	/// the sections and adds coins, scene items and study items while the root is still at the
	/// origin. Only then does it move the root to roadPos with y replaced by SkyHeight, and the
	/// children move with it.
	/// </summary>
	private GameObject BuildRoad(RoadID id, Vector3 roadPos,float angle){
		angle = 0;
		RoadInfo info = RoadInfoManager.GetSingleton().GetRoadInfo(id);
		if (info == null) {
			Debug.LogError("Build Road Can't Find Road Information  " + id);
			return null;
		}
		float dist = 0;
		GameObject gameobj = GetEmptyObj();
		gameobj.transform.parent = null;

		GameObject childobj = GetEmptyObj();
		childobj.transform.parent = gameobj.transform;
		// Sections are laid end to end along local z. dist grows by each section's m_length even
		// when the prefab is missing, which leaves a gap. Example: three 15.09 sections sit at z
		// 0, 15.09 and 30.18.
		for (int i = 0; i < info.m_SectionList.Count; i++) {

			GameObject prefab = PrefabInterface.m_pIns.getSceneObject(info.m_SectionList[i].m_type);
			
			if(null != prefab) {

				GameObject obj = SceneManager.m_pIns.GetGameObj(prefab.tag);
				if(obj == null)
				{
					obj = (GameObject)GameObject.Instantiate(prefab,Vector3.zero,Quaternion.identity);
				}
				obj.SetActive(true);
				Transform tf = obj.transform;
				tf.position = Vector3.zero;
				tf.rotation = Quaternion.identity;
				tf.localScale = info.m_SectionList[i].m_localScale;
				tf.parent = childobj.transform;
				Vector3 v3 = tf.localPosition;
				v3.z = dist;
				tf.localPosition = v3;
				RoadLst.Add(obj);
			}
			dist += info.m_SectionList[i].m_length;
		}
		
		// GetRoadID increments m_RoadID here, before _createSpecifiedSceneItem reads it for this
		// road.
		gameobj.name = GetRoadID() + "_Plane";
		
		_createCoins(gameobj, info);
		
		_createSpecifiedSceneItem(gameobj, info);
		
		_createSpecifiedStudyItem(gameobj, info);
		
		Quaternion rot = Quaternion.AngleAxis(angle, Vector3.up);
		gameobj.transform.localRotation = rot;
		gameobj.transform.position = roadPos;
		gameobj.transform.position = new Vector3(gameobj.transform.position.x, SkyHeight, gameobj.transform.position.z);
		// Tells the new road's objects whether help colliders are on; receivers are optional.
		gameobj.BroadcastMessage("SetHelpColliderEnable", m_bEnableHelpCollider, SendMessageOptions.DontRequireReceiver);		
		return gameobj;
	}
	
	/// <summary>
	/// Skips types whose index is -1 and types with no prefab. Each item gets its world position
	/// before it is parented, and parenting keeps that position.
	/// </summary>
	private void _createSpecifiedStudyItem(GameObject root, RoadInfo info)
	{
		if(info.m_StudyItemInfoLst.Count <= 0)
			return ;
		
		for(int i = 0; i < info.m_StudyItemInfoLst.Count; i ++)
		{
			StudyItemType type = info.m_StudyItemInfoLst[i].SIType;
			int index = SceneBuilder.GetStudyItemIndex(type);
			if(index == -1)
				continue;
			GameObject studyPrefab = PrefabInterface.m_pIns.GetStudyItem(index);
			if(null == studyPrefab)
				continue;
			GameObject studyobj = SceneManager.m_pIns.GetGameObj(studyPrefab.tag);
			if(studyobj == null)
			{
				studyobj = (GameObject)GameObject.Instantiate(studyPrefab,info.m_StudyItemInfoLst[i].ItemPos,Quaternion.identity);
			}
			studyobj.SetActive(true);
			studyobj.transform.position = info.m_StudyItemInfoLst[i].ItemPos;
			studyobj.transform.parent = root.transform;
			studyobj.transform.localEulerAngles = info.m_StudyItemInfoLst[i].Rot;
		}
	}
	
	private int GetItemIndex(int _itemType)
	{
		return _itemType;
	}
	
	private void _createSpecifiedSceneItem(GameObject root, RoadInfo info)
	{
		// The whole road gets no items when BeCanCreateItem rejects this road's already
		// incremented id.
		if(info.m_ItemInfoList.Count <= 0 ||!RoleLogic.m_pIns.BeCanCreateItem(m_RoadID))
			return ;
		
		for(int i = 0 ; i < info.m_ItemInfoList.Count; i ++)
		{
			int type = info.m_ItemInfoList[i].ItemType;
			// Item types of 100 or more are not created here.
			if(type >= 100) continue;
			int index = GetItemIndex(type);
			GameObject itemPrefab = PrefabInterface.m_pIns.GetItem((SceneItemType)index);
			if(null == itemPrefab)
				continue;
			
			GameObject itemobj = SceneManager.m_pIns.GetGameObj(itemPrefab.tag);
			if(itemobj == null)
			{
				itemobj = (GameObject)GameObject.Instantiate(itemPrefab,info.m_ItemInfoList[i].ItemPos,Quaternion.identity);
			}
			itemobj.SetActive(true);
			itemobj.transform.position = info.m_ItemInfoList[i].ItemPos;
			itemobj.transform.localEulerAngles = info.m_ItemInfoList[i].Rot;
			itemobj.transform.parent = root.transform;
			// If either the x or the y scale is -99, the object keeps its current scale.
			if(info.m_ItemInfoList[i].Scale.x != -99 && info.m_ItemInfoList[i].Scale.y != -99)
			{
				itemobj.transform.localScale = info.m_ItemInfoList[i].Scale;
			}
		}
	}
	
	/// <summary>
	/// Uses the COIN_TWO prefab when UseExCoin is set and COIN_ONE otherwise; with no prefab there
	/// are no coins.
	/// </summary>
	private void _createCoins(GameObject root, RoadInfo info)
	{
		GameObject coinprefab = null;
		if(LevelStatistic.m_pIns.UseExCoin)
		{
			  coinprefab= PrefabInterface.m_pIns.getCoinPrefab(CoinListLevel.COIN_TWO);
		}
		else
		{
			 coinprefab = PrefabInterface.m_pIns.getCoinPrefab(CoinListLevel.COIN_ONE);
		}
		if(null == coinprefab)
			return ;
		string coinTag = coinprefab.tag;
		for(int i = 0; i < info.m_CoinList.Count; i ++){
			// 生成硬币坐标系
			GameObject tmp = GetEmptyObj();
			CoinListInfo coins = info.m_CoinList[i].m_Info;
			if (coins == null) {
				continue;
			}
			for (int j = 0; j < coins.m_PosList.Count; j ++) {
				
				GameObject obj = SceneManager.m_pIns.GetGameObj(coinTag);
				if(obj == null )
				{
					obj = (GameObject)GameObject.Instantiate(coinprefab,coins.m_PosList[j] ,coinprefab.transform.localRotation);
				}
				obj.SetActive(true);
				obj.transform.position = coins.m_PosList[j];
				obj.transform.rotation = obj.transform.localRotation;
				// 把硬币放入坐标系
				obj.transform.parent = tmp.transform;
				
				// Staggers coin angles by 33 degrees, so coin 0 gets 0 and coin 3 gets 99. This
				// SendMessage uses the default option, which reports an error if no SetAngle
				// receiver exists.
				float angleOffset = j * 33;
				obj.SendMessage("SetAngle", angleOffset);
			}
			// The holder has no parent at this point, so this is a world position. Parenting it to
			// the root next keeps that position. The added height depends on the road's shape
			// type.
			tmp.transform.localPosition = info.m_CoinList[i].m_Pos;
			tmp.transform.localPosition += new Vector3(0,Common.GetCoinrootHeight(info.m_shapeType),0);
			// 把坐标系放入道路
			tmp.transform.parent = root.transform;
			// An x or y of -99 leaves the identity rotation set by GetEmptyObj.
			if (info.m_CoinList[i].Rot.x != -99 && info.m_CoinList[i].Rot.y != -99 )
			{
				tmp.transform.localEulerAngles = info.m_CoinList[i].Rot;
			}
			
			if(info.m_CoinList[i].Scale.x != -99 && info.m_CoinList[i].Scale.y != 99)
			{
				tmp.transform.localScale = info.m_CoinList[i].Scale;
			}
		}
	}
	
	public CreateRoadInfo GetCurrentRoad(){
		return m_CurrentRoad;
	}
	
	/// <summary>
	/// Recycles the roads in both disposal stages plus the current and next roads, then resets the
	/// counters and points.
	/// </summary>
	public void ClearAllRoads(){
		callGameObjectList(m_LastObjList);
		m_LastObjList.Clear();
		callGameObjectList(m_DestroyObjList);
		m_DestroyObjList.Clear();
		callGameObjectList(m_CurrentRoad.m_Obj);
		callGameObjectList(m_NextLeftRoad.m_Obj);
		Reset();
	}
	
	private void callGameObjectList(List<GameObject> objLst){
		for(int i = 0 ; i < objLst.Count; i ++){
			if(null == objLst[i]) continue;
			GameObjectList(objLst[i]);
		}
	}
	
	private void callGameObjectList(GameObject obj){
		if(null != obj) GameObjectList(obj);
	}
}
