/*
 * Keeps one CurPayBoxInfo for gold boxes and one for jewel boxes, each created on first access.
 * ClearPayBoxInfo rerolls the chosen box's content map from BoxContentManager at the current level
 * progress, truncated to int. Any type other than GOLD is treated as the jewel box.
 */
using UnityEngine;

public class CurPayBoxInfoManager : MonoBehaviour {
	private CurPayBoxInfo goldPayBoxInfo;
	private CurPayBoxInfo gemPayBoxInfo;

	private CurPayBoxInfoManager(){}
	
	public CurPayBoxInfo GoldPayBoxInfo{
		get{
			if(goldPayBoxInfo == null){
				goldPayBoxInfo = new CurPayBoxInfo(BOX_TYPE.GOLD);
			}
			return goldPayBoxInfo;
		}
	}
	public CurPayBoxInfo GemPayBoxInfo{
		get{
			if(gemPayBoxInfo == null){
				gemPayBoxInfo = new CurPayBoxInfo(BOX_TYPE.JEWEL);
			}
			return gemPayBoxInfo;
		}
	}

	/// <summary>
	/// Only the content map is replaced. The stored level progress and the range map stay as they
	/// are.
	/// </summary>
	public void ClearPayBoxInfo(BOX_TYPE _type){
		if(_type == BOX_TYPE.GOLD){
			GoldPayBoxInfo.BoxContentMap = Singleton<BoxContentManager>.Instance.
				RndPayBoxContent(BOX_TYPE.GOLD, (int)Singleton<LevelRunningInfoManager>.Instance.LevelProgress);
		}else{
			GemPayBoxInfo.BoxContentMap = Singleton<BoxContentManager>.Instance.
				RndPayBoxContent(BOX_TYPE.JEWEL, (int)Singleton<LevelRunningInfoManager>.Instance.LevelProgress);
		}
	}

}
