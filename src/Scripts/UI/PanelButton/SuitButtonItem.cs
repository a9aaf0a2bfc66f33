/*
 * Drives one suit button for the role being previewed in the character panel. Init reads the
 * suit's Cloth row, whether the suit is unlocked and whether it is the previewed suit. From these
 * it sets the icon size, grade sprite, grey tint for locked suits, frame animation, tag and action
 * text. A click dresses this suit in the preview, or dresses FIRST when this suit is already
 * previewed. It then refreshes the buttons, the preview model and the upgrade count.
 */
using UnityEngine;

public class SuitButtonItem : MonoBehaviour
{
	[SerializeField]
	private UISprite rateSpr;

	[SerializeField]
	private UISprite tagSpr;

	[SerializeField]
	private UISprite suitSpr;

	[SerializeField]
	private UILabel suitName;

	[SerializeField]
	private UISprite descSpr;

	[SerializeField]
	private UISprite frameSpr;

	[SerializeField]
	private Animation frameAnim;

	[SerializeField]
	private UISprite maskSpr;

	public CLOTH_INDEX_TYPE SuitIndex;

	private int preSeeRoleType;

	private bool haveThisSuit;

	private bool isPreviewThisSuit;

	public void Init()
	{
		preSeeRoleType = CharacterPanelLogic.m_pIns.PreSeeRoleType;
		Cloth clothInfo = Singleton<ClothInfo>.Instance.GetClothInfo(preSeeRoleType, SuitIndex);
		isPreviewThisSuit = ((Singleton<SuitManager>.Instance.PreviewSuit(preSeeRoleType) != SuitIndex) ? false : true);
		suitSpr.spriteName = clothInfo.ClothType.ToString();
		suitSpr.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		suitSpr.MakePixelPerfect();
		// The icon is first sized to its sprite, then clamped. A width of 66 or more becomes 65
		// with aspect kept, and a height of 75 or more becomes 74. The height check runs last, so
		// it wins for a sprite too big both ways.
		if (suitSpr.width >= 66)
		{
			suitSpr.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			suitSpr.width = 65;
		}
		if (suitSpr.height >= 75)
		{
			suitSpr.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			suitSpr.height = 74;
		}
		suitName.SetText(clothInfo.ClothName);
		rateSpr.spriteName = clothInfo.ClothStart.GetSuitRateSpr();
		haveThisSuit = Singleton<SuitManager>.Instance.SuitIsUnlock(preSeeRoleType, SuitIndex);
		suitSpr.color = ((!haveThisSuit) ? new Color(0.5f, 0.5f, 0.5f) : Color.white);
		frameSpr.color = ((!haveThisSuit) ? new Color(0.5f, 0.5f, 0.5f) : Color.white);
		maskSpr.color = ((!haveThisSuit) ? new Color(0.5f, 0.5f, 0.5f) : Color.white);
		frameSpr.spriteName = ((!isPreviewThisSuit) ? "Icon_Yellow circle" : "Icon_Arrow circle");
		if (isPreviewThisSuit)
		{
			frameAnim.Play();
		}
		else
		{
			frameAnim.Stop();
		}
		frameSpr.width = ((!isPreviewThisSuit) ? 75 : 83);
		tagSpr.gameObject.SetActive(isPreviewThisSuit);
		if (isPreviewThisSuit)
		{
			tagSpr.spriteName = ((!haveThisSuit) ? "Icon_Try" : "Icon_On");
		}
		// Action text by state: owned and previewed gives take off, owned gives change, locked and
		// previewed gives cancel, and locked gives try.
		if (haveThisSuit)
		{
			descSpr.spriteName = ((!isPreviewThisSuit) ? "Text_Change" : "Text_TakeOff");
		}
		else
		{
			descSpr.spriteName = ((!isPreviewThisSuit) ? "Text_Tryt" : "Text_Cancel");
		}
	}

	public void Invoke_ClickSuitBtn()
	{
		// Clicks are ignored while the tutorial is enabled.
		if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
		{
			return;
		}
		int curUnlockRole = MainPanelLogic.m_pIns.GetCurUnlockRole();
		// Outside the character panel, the role returned by GetCurUnlockRole replaces the role
		// read at Init; -1 means there is none.
		if (curUnlockRole != -1 && UILogic.m_pIns.CurPanelName != PANEL_NAME.CHARACTER_PANEL)
		{
			preSeeRoleType = curUnlockRole;
		}
		CLOTH_INDEX_TYPE dressIndex;
		if (isPreviewThisSuit)
		{
			dressIndex = CLOTH_INDEX_TYPE.FIRST;
		}
		else
		{
			dressIndex = SuitIndex;
			RoleModel.m_pIns.ShowSpecialEffect();
		}
		SuitPreviewLogic.m_pIns.DressThisSuit(preSeeRoleType, dressIndex);
		SuitPreviewLogic.m_pIns.UpdateSuitButton();
		CharacterManager.m_pIns.UpdatePreviewSee();
		CharacterPanelLogic.m_pIns.ShowCouldUpdateNumber();
	}
}
