/*
 * Shows the cloth gained from an exchange, using its icon, name and effect text from ClothInfo. On
 * close it refreshes the rank detail buttons if that panel is current and may start PayManager's
 * first-purchase follow-up.
 */
using UnityEngine;

public class ExchangeClothSuccessTip : MonoBehaviour {

	[SerializeField]
	private UISprite roleClothIcon;

	[SerializeField]
	private UILabel suitNameTxt;
	
	[SerializeField]
	private UILabel suitTitleTxt;

	[SerializeField]
	private UILabel suitDescTxt;

	[SerializeField]
	private UILabel descTxt;

	//初始化并显示获得的服装
	public void InitAndShow (int _heroType, CLOTH_INDEX_TYPE _clothType)
	{
		gameObject.SetActive(true);
		Cloth cloth = Singleton<ClothInfo>.Instance.GetClothInfo (_heroType, _clothType);
		// Role types of 6 or more use the big-cloth atlas. The sprite name is "Big_" plus the
		// cloth type name.
		ExMethod.SetAtlas(roleClothIcon,Singleton<SuitManager>.Instance.GetRoleTypeBySuitType(cloth.ClothType)>=6 ? ATLAS_TYPE.BIG_CLOTH:ATLAS_TYPE.SMALL_CLOTH);
		roleClothIcon.spriteName = "Big_" + cloth.ClothType.ToString ();
		ExMethod.SetText (suitNameTxt, EnumTool.GetDesc (cloth.ClothType));
		ExMethod.SetText (suitDescTxt, cloth.ClothDesc);
		ExMethod.SetText (suitTitleTxt, "服装特殊效果：");
		ExMethod.SetText (descTxt, "快去穿上美美的新衣服吧！");
	}

	public void Close()
	{
		gameObject.SetActive(false);
	} 

	public void Invoke_CloseGetClothesSuccessPanel(){

		// Only refreshes the rank detail buttons when that panel is the current one, so they
		// reflect the new cloth.
		if (UILogic.m_pIns.CurPanelName == PANEL_NAME.RANKDETAIL_PANEL) {
			RankDetailPanel.m_pIns.RefreshBtnShow();
		}

		SoundController.m_pIns.PlaySoundByName("Button");
		Close ();
		// Runs after Close, so this popup is already hidden when the first-purchase offer is
		// started.
		if(PayManager.m_pIns.NeedShowFirst6GemSuit){
		PayManager.m_pIns.FirstBuy6RMBGem ();
		}
	}
}
