/*
 * Holds the pay-box state for one box type: a level progress, a content map and a content-range
 * map. All three are persisted through LocalInfoLogic under keys that start with the box type's
 * name. Each map is stored as a "key:value;" string and is parsed into a dictionary only on its
 * first read. Setting CurLevelProgress saves the progress, asks BoxContentManager for the pay box
 * at that level, and writes a newly rolled content map and range map, which saves both strings
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurPayBoxInfo {
	protected BOX_TYPE curBoxType;
	
	private int curLevelProgress;
	private string contentStr;
	private IDictionary<ChipType, int> boxContentMap;
	private string contentRangeStr;
	private IDictionary<ChipType, string> boxContentRangeMap;

	public CurPayBoxInfo(BOX_TYPE _boxType){
		curBoxType = _boxType;
		
		// An unsaved progress reads as 1, and unsaved content strings read as empty, which parse
		// into empty maps.
		curLevelProgress = LocalInfoLogic.m_pIns.GetInt(curBoxType.ToString()+"LvProgress", 1);
		contentStr = LocalInfoLogic.m_pIns.GetString(curBoxType.ToString()+"LvContent", string.Empty);
		contentRangeStr = LocalInfoLogic.m_pIns.GetString(curBoxType.ToString()+"LvContentRange", string.Empty);
	}

	public int CurLevelProgress{
		get{return curLevelProgress;}
		set{
			curLevelProgress = value;
			LocalInfoLogic.m_pIns.SetInt(curBoxType.ToString()+"LvProgress", curLevelProgress);

			PayBoxRewards pb = Singleton<BoxContentManager>.Instance.GetOnePayBox(curBoxType, curLevelProgress);
			BoxContentMap = Singleton<BoxContentManager>.Instance.RndPayBoxContent(pb);
			BoxContentRangeMap = Singleton<BoxContentManager>.Instance.GetPayBoxContentRange(pb);
		}
	}
	public string ContentStr{
		get{return contentStr;}
		set{
			contentStr = value;
			LocalInfoLogic.m_pIns.SetString(curBoxType.ToString()+"LvContent", contentStr);
		}
	}
	public IDictionary<ChipType, int> BoxContentMap{
		get{
			if(boxContentMap == null){
				boxContentMap = new Dictionary<ChipType, int>();

				// For example, "X:3;Y:5;" splits into "X:3", "Y:5" and a trailing empty piece. The
				// empty piece is skipped, as is any piece without exactly one colon. A repeated
				// key makes Dictionary.Add throw, and a count that is not a number makes int.Parse
				// throw.
				string[] arr = ContentStr.Split(';');
				string[] tmpArr = null;
				for(int i=0; i<arr.Length; ++i){
					if(arr[i].Equals(string.Empty)) continue;
					tmpArr = arr[i].Split(':');
					if(tmpArr.Length != 2) continue;
					boxContentMap.Add(ExMethod.Convert2EnumType<ChipType>(tmpArr[0]), int.Parse(tmpArr[1]));
				}
			}
			return boxContentMap;
		}
		set{
			// Keeps the given dictionary as the cache and rebuilds the saved string from it. For
			// example, a single entry with count 3 becomes "<enum name>:3;", and the ContentStr
			// setter saves it.
			boxContentMap = value;
			string tmpStr = string.Empty;
			foreach(KeyValuePair<ChipType, int> _item in value){
				tmpStr += _item.Key+":"+_item.Value+";";
			}
			ContentStr = tmpStr;
		}
	}

	public string ContentRangeStr{
		get{return contentRangeStr;}
		set{
			contentRangeStr = value;
			LocalInfoLogic.m_pIns.SetString(curBoxType.ToString()+"LvContentRange", contentRangeStr);
		}
	}
	public IDictionary<ChipType, string> BoxContentRangeMap{
		get{
			if(boxContentRangeMap == null){
				boxContentRangeMap = new Dictionary<ChipType, string>();

				string[] arr = ContentRangeStr.Split(';');
				string[] tmpArr = null;
				for(int i=0; i<arr.Length; ++i){
					if(arr[i].Equals(string.Empty)) continue;
					tmpArr = arr[i].Split(':');
					if(tmpArr.Length != 2) continue;
					// Range values stay raw text. A value that contains ':' splits into more than
					// two parts and is skipped when read back.
					boxContentRangeMap.Add(ExMethod.Convert2EnumType<ChipType>(tmpArr[0]), tmpArr[1].ToString());
				}
			}
			return boxContentRangeMap;
		}
		set{
			boxContentRangeMap = value;
			string tmpStr = string.Empty;
			foreach(KeyValuePair<ChipType, string> _item in value){
				tmpStr += _item.Key+":"+_item.Value+";";
			}
			ContentRangeStr = tmpStr;
		}
	}
}
