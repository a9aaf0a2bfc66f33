/*
 * Unlock-success popup. HandRoleSucesss shows the icon for the unlocked role and remembers the
 * role and whether a bonus suit is granted. Closing then unlocks IronFaceMan's second suit, or the
 * fourth suit when a bonus was requested. It applies the suit to the in-game model outside the
 * main panel and to the preview on the character panel.
 */
using UnityEngine;

public class UnlockSuccessTip : MonoBehaviour
{
    /// <summary>
    ///     头像Icon数组，0为唐僧 1为光头强
    /// </summary>
    [SerializeField]
    public GameObject[] unlockRoleIconArr;

    /// <summary>
    ///     角色名
    /// </summary>
    [SerializeField]
    public UILabel unlockRoleNameTxt;

    private int index;
    /// <summary>
    /// Set per show; when true, closing grants the FOURTH suit for the remembered role.
    /// </summary>
    private bool giveAwaySCloth = false;

    public void HandRoleSucesss(int _index, string _roleName, bool _sCloth = false)
    {
        index = _index;
        giveAwaySCloth = _sCloth;
        for (int i = 0; i < unlockRoleIconArr.Length; i++)
        {
            unlockRoleIconArr[i].SetActive(false);
        }

        // The icon array is indexed by role id minus 1, so role 1 uses element 0.
        unlockRoleIconArr[_index - 1].SetActive(true);
        ExMethod.SetText(unlockRoleNameTxt, _roleName);
        gameObject.SetActive(true);
    }

    public void Invoke_CloseHandRoleSucesssPanel()
    {
        PopPackageLogic.m_pIns.Invoke_CloseHandRoleSucesssPanel();
        gameObject.SetActive(false);
        // Unlocking IronFaceMan always comes with its SECOND suit.
        if (index == GameLogicNew.RoleLogicNew.HeroType.IronFaceMan)
        {
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(GameLogicNew.RoleLogicNew.HeroType.IronFaceMan, CLOTH_INDEX_TYPE.SECOND))
            {
                Singleton<SuitManager>.Instance
                    .UnlockOneSuit(GameLogicNew.RoleLogicNew.HeroType.IronFaceMan, CLOTH_INDEX_TYPE.SECOND);
                // Outside the main panel, the current in-game model is re-dressed and re-rendered
                // straight away.
                if (UILogic.m_pIns.CurPanelName != PANEL_NAME.MAIN_PANEL)
                {
                    RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<HeroSuitManager>()
                        .ChangeSuit(CLOTH_INDEX_TYPE.SECOND, _inGame: true);
                    RoleRunLogic.m_pIns.ModelLogicObj.SetHeroRender();
                }
            }
            // The preview is updated on the character panel even when the suit was already
            // unlocked.
            if (UILogic.m_pIns.CurPanelName == PANEL_NAME.CHARACTER_PANEL)
            {
                SuitPreviewLogic.m_pIns.DressThisSuit(GameLogicNew.RoleLogicNew.HeroType.IronFaceMan, CLOTH_INDEX_TYPE.SECOND);
                SuitPreviewLogic.m_pIns.UpdateSuitButton();
                CharacterManager.m_pIns.UpdatePreviewSee();
                CharacterPanelLogic.m_pIns.ShowCouldUpdateNumber();
            }
        }

        if (giveAwaySCloth)
        {
            if (!Singleton<SuitManager>.Instance.SuitIsUnlock(index, CLOTH_INDEX_TYPE.FOURTH))
            {
                Singleton<SuitManager>.Instance.UnlockOneSuit(index, CLOTH_INDEX_TYPE.FOURTH);
                if (UILogic.m_pIns.CurPanelName != PANEL_NAME.MAIN_PANEL)
                {
                    RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<HeroSuitManager>()
                        .ChangeSuit(CLOTH_INDEX_TYPE.FOURTH, _inGame: true);
                    RoleRunLogic.m_pIns.ModelLogicObj.SetHeroRender();
                }
                // The flag is cleared only when the suit is newly unlocked here.
                giveAwaySCloth = false;
            }

            if (UILogic.m_pIns.CurPanelName == PANEL_NAME.CHARACTER_PANEL)
            {
                SuitPreviewLogic.m_pIns.DressThisSuit(index, CLOTH_INDEX_TYPE.FOURTH);
                SuitPreviewLogic.m_pIns.UpdateSuitButton();
                CharacterManager.m_pIns.UpdatePreviewSee();
                CharacterPanelLogic.m_pIns.ShowCouldUpdateNumber();
            }
        }
    }
}
