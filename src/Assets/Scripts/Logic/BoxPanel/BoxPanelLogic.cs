/*
 * Drives a panel of level box columns. InitShow binds each column to this panel. The panel then
 * opens one shared box tip for ShowOpenBoxPop, AutoUnlockBox and AutoOpenBox. GetLevelBoxData
 * returns the data of the first column whose CurIndex matches, or null.
 */
using UnityEngine;

public class BoxPanelLogic : MonoBehaviour {

	public LevelBoxColumnView[] BoxColumn;
	public DailyBoxViewStar StarBox;
	
	private CheckLevelBoxTip _checkLevelBoxTipObj = null;


	public void InitShow()
	{
		for (int i=0; i<BoxColumn.Length; ++i)
		{
			BoxColumn[i].Init(this);
		}
	}

	/// <summary>
	/// Deletes boxes from _index to the end and skips null slots; the default of 0 clears every
	/// column.
	/// </summary>
	public void ClearBoxColumn(int _index = 0)
	{
		for (int i=_index; i<BoxColumn.Length; ++i)
		{
			if (BoxColumn[i] != null )
			{
				BoxColumn[i].DeleteBox();
			}
		}
	}

	/// <summary>
	/// Registers the tip only on first use and caches it, but calls Init(this) on every read, so
	/// each Show or Invoke call re-binds the tip to this panel.
	/// </summary>
	private CheckLevelBoxTip checkLevelBoxTipObj
	{
		get
		{
			if (null == _checkLevelBoxTipObj)
			{
				_checkLevelBoxTipObj = PopPackageLogic.m_pIns.RegistTip<CheckLevelBoxTip>("CheckLevelBoxTip");
			}

			_checkLevelBoxTipObj.Init(this);
			return _checkLevelBoxTipObj;
		}
	}

	public void ShowOpenBoxPop(LevelBoxColumnView _data)
	{
		checkLevelBoxTipObj.Show(_data);
	}

	public void AutoUnlockBox() //自动解锁 该单个箱子
	{
		
		checkLevelBoxTipObj.Invoke_StartTimingBtn();
	}


	public void AutoOpenBox()	//自动打开 该单个箱子
	{
		
		checkLevelBoxTipObj.Invoke_OpenImmediately();
	}

	public BoxData GetLevelBoxData(BOX_INDEX_TYPE _index)
	{
		for (int i=0; i<BoxColumn.Length; ++i)
		{
			if (BoxColumn[i].CurIndex == _index)
			{
				return BoxColumn[i].Data;
			}
		}
		return null;
	}

	

}
