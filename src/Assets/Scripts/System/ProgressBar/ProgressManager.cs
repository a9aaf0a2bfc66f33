/*
 * Keeps a fixed pool of progress bars and moves each one between a detached list and a UIGrid as
 * items start and end. Callers attach or detach by progress type, by an item type mapped through
 * SettingMap, or by an existing bar; the item-type overloads return without acting when the item
 * type has no mapping. Awake must run first, because it sets m_pIns and the grid reference that
 * attach and detach rely on. It then detaches every bar listed in AttachedItemLst, so that list
 * seeds the pool. The grid's parent object is shown while at least one bar is attached and hidden
 * when none remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class ProgressManager : BaseWin
{

#region Data

	public static ProgressManager m_pIns = null;

	public UIGrid UIGridObj;


	public ProgressManager()
	{

		UntachedItemLst = new List<ProgressItem>();

		// Several item types share one bar: IPShield and ICPShield both map to PShield, and IPDash
		// and ICPDash both map to Dash, so attaching a second item of a shared type is refused as
		// already attached.
		var tMap = new Dictionary<int,ProgressType>();
		tMap.Add( GameLogicNew.ItemLogic.ItemType.IBDash, ProgressType.BDash );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.IBPlane, ProgressType.BPaperPlane );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.IPShield, ProgressType.PShield );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.ICPShield, ProgressType.PShield );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.ICPJump, ProgressType.CPJump );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.ICPMagnet, ProgressType.CPMagnet );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.ICPPlane, ProgressType.CPPaperPlane );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.IPDash, ProgressType.Dash );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.ICPDash , ProgressType.Dash );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.ICPTitanDrug , ProgressType.Titan );
		tMap.Add( GameLogicNew.ItemLogic.ItemType.ICPLightning , ProgressType.Lightning );
		SettingMap = tMap;
	}

	private GameObject father;

	public List<ProgressItem> AttachedItemLst;

	[HideInInspector]
	public List<ProgressItem> UntachedItemLst;

	private IDictionary<int,ProgressType> SettingMap;
#endregion

#region Function



	void Awake()
	{
		m_pIns = this;
		father = UIGridObj.gameObject;


		for (int i=0;i<AttachedItemLst.Count;i++)
		{
			AttachedItemLst[i].gameObject.hideFlags = HideFlags.HideInHierarchy;
		}


		Reset();
	}

	public void Reset()
	{
		Show(true);
		detachAll();
	}

	private void detachAll()
	{
		// i++ and i-- cancel, so every pass reads index 0; the loop ends only because DetachChild
		// removes that bar from AttachedItemLst until Count reaches zero.
		for (int i=0;i<AttachedItemLst.Count;i++,i--)
		{
			var tItem = AttachedItemLst[i];
			DetachChild(tItem);
		}
	}


	private ProgressItem getProgressItem(IList<ProgressItem> _lst,ProgressType _pt)
	{
		for (int i=0;i<_lst.Count;i++)
		{
			if (_lst[i].PT == _pt)
			{
				return _lst[i];
			}
		}

		return null;
	}

	public ProgressItem AttachChild(ProgressType _pt)
	{
		// check has attached 
		if (getProgressItem(AttachedItemLst,_pt) != null)
		{
			MyDebug.LogError("Has Attached To Lst");
			return null;
		}

		// Bars are only ever taken from the detached pool and none is created, so a type with no
		// bar left in the pool yields null.
		var tItem = getProgressItem(UntachedItemLst,_pt);

		if (tItem == null)
		{
			MyDebug.LogError("Can Not Find ProgressItem");
			return null;
		}

		// add to the pool
		AttachedItemLst.Add(tItem);
		UntachedItemLst.Remove(tItem);

		// reset
		tItem.transform.parent = UIGridObj.transform;
		tItem.transform.localScale = Vector3.one;
		tItem.gameObject.SetActive(true);
		tItem.SetValue(0f);
		UIGridObj.repositionNow = true;

		// active parent
		if (AttachedItemLst.Count != 0)
		{
			father.transform.parent.gameObject.SetActive(true);	
		}
		return tItem;
	}



	public ProgressItem AttachChild(int _itemType)
	{
		var tPT = MapIT2PT(_itemType);
		if (tPT == ProgressType.None)
			return null;
		return AttachChild(tPT);
	}

	public ProgressItem AttachChild(ProgressItem _pi)
	{
		return AttachChild(_pi.PT);
	}




#endregion


#region Detach
	public void DetachChild(ProgressType _pt)
	{
		// The search walks the grid's children rather than AttachedItemLst, and it moves only the
		// first bar of the requested type.
		for (int i=0;i<father.transform.childCount;i++)
		{
			var tItem = father.transform.GetChild(i).GetComponent<ProgressItem>();
			var tPT = tItem.PT;
			if (tPT == _pt)
			{
				AttachedItemLst.Remove(tItem);
				UntachedItemLst.Add(tItem);
				tItem.transform.parent = null;
				tItem.gameObject.SetActive(false);
				break;
			}
		}

		UIGridObj.repositionNow = true;

		if (AttachedItemLst.Count == 0)
		{
			father.transform.parent.gameObject.SetActive(false);
		}
	}

	public void DetachChild(int _itemType)
	{
		var tPT = MapIT2PT(_itemType);
		if (tPT == ProgressType.None)
			return;
		DetachChild(tPT);
	}

	public void DetachChild(ProgressItem _pi)
	{
		DetachChild(_pi.PT);
	}

	private ProgressType MapIT2PT(int _itemType)
	{
		return SettingMap.GetValueByKey(_itemType,ProgressType.None);
	}
#endregion

	public void Show(bool _show)
	{
		gameObject.SetActive(_show);
	}

}
