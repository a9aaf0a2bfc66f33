/*
 * Iron-face package tip. ShowIconFacePackage opens it only when the IronFaceMan hero is in UNLOCK
 * state and reports whether it opened. Closing goes through the PopPackageLogic given to Init,
 * which must run first.
 */
using UnityEngine;

public class IronFacePackageTip : MonoBehaviour 
{
    private PopPackageLogic popPackageLogic;

    // 初始化
    public void Init(PopPackageLogic _popPackageLogic)
    {
        this.popPackageLogic = _popPackageLogic;
    }

	[SerializeField]
    private UISprite ironFaceRMBSpr;

    // 显示铁面男礼包
    public bool ShowIconFacePackage()
    {
        // Returns false without showing anything in any other state, so callers can tell whether
        // the tip appeared.
        if (HERO_STATE.UNLOCK
            == GameRunningData.m_pIns.LoadedHeroInfoMap[GameLogicNew.RoleLogicNew.HeroType.IronFaceMan].RoleRunningInfoObj.HeroState)
        {
            SoundController.m_pIns.PlaySoundByName("GetProp");
            gameObject.SetActive(true);

            return true;
        }

        return false;
    }

    // 购买
    public void Invoke_BuyIronMan()
    {
        PayManager.m_pIns.Invoke_BuyIronMan(null, null);
    }

    // 关闭
    public void Invoke_CloseIconFacePackage()
    {
        popPackageLogic.Invoke_CloseIconFacePackage();

        // When CharacterPanelLogic has ShowNeedUnlockBeforeStartGame set, closing this tip also
        // starts the game.
        if (true == CharacterPanelLogic.m_pIns.ShowNeedUnlockBeforeStartGame)
        {
            CharacterPanelLogic.m_pIns.Invoke_StartGame();
        }
    }
}
