/*
 * Grants a pickup item to whichever racer runs into this trigger, then hides RootObj so the item
 * can't be taken again. The player's pickup goes through callBack. It runs at once, or, for the
 * first shield, titan drug or lightning pickup, the game pauses on a tutorial dialog that calls it
 * back. A rival's pickup goes straight to its PKControl. Any other collider is told to ignore this
 * one, and the collider is switched off while the item is off screen.
 */
using UnityEngine;
#pragma warning disable 649
public class Item_Trigger : MonoBehaviour
{
    #region 成员变量

    public GameObject RootObj;

    public int ItemType;

    #endregion


    #region 协议参数



    #endregion


    #region 成员方法


    #endregion


    #region 系统函数



    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(CommonStr.Instance.PlayerStr))
        {
            // A racer already in titan form can't take the plane: the effect plays and the item
            // vanishes without granting anything.
            if (RoleRunLogic.m_pIns.BeInTitan && ItemType == GameLogicNew.ItemLogic.ItemType.ICPPlane)
            {
                GameObject effectObject = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GET_ITEM,
                    transform.position + new Vector3(0, -1, 3), transform.rotation);
                RootObj.SetActive(false);
                return;
            }

            //2015.12.30 加入拾取道具的引导
            if (ItemType == GameLogicNew.ItemLogic.ItemType.ICPShield && LocalInfoLogic.m_pIns.GetInt("ShieldTutorial",0) != 1)
            {
                // The game is paused and the pickup waits for callBack. Only a stored value of 1
                // for the tutorial key skips this, and that key is not written here.
                GameUIController.m_pIns.PauseGame(true);
                PKTutorialDialogManager.m_pIns.TutorialDialogLogic(2, callBack);
            }
            else if (ItemType == GameLogicNew.ItemLogic.ItemType.ICPTitanDrug && LocalInfoLogic.m_pIns.GetInt("TitanTutorial", 0) != 1)
            {
                GameUIController.m_pIns.PauseGame(true);
                PKTutorialDialogManager.m_pIns.TutorialDialogLogic(0, callBack);
            }
            else if (ItemType == GameLogicNew.ItemLogic.ItemType.ICPLightning && LocalInfoLogic.m_pIns.GetInt("LightningTutorial", 0) != 1)
            {
                GameUIController.m_pIns.PauseGame(true);
                PKTutorialDialogManager.m_pIns.TutorialDialogLogic(1, callBack);
            }
            else
            {
                // No tutorial is pending, so the pickup completes immediately.
                callBack();
            }

        }
        else if (other.gameObject.CompareTag(CommonStr.Instance.RivalStr))
        {
            PKControl tPK = (PKControl)other.gameObject.GetComponent(typeof(PKControl));

            if (tPK.BeInTitan && ItemType == GameLogicNew.ItemLogic.ItemType.ICPPlane)
            {
                GameObject effectObject = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GET_ITEM,
                    transform.position + new Vector3(0, -1, 3), transform.rotation);
                RootObj.SetActive(false);
                return;
            }
            tPK.AddItem(ItemType);

			SoundController.m_pIns.PlaySoundByName("GetProp");


            int tRandom = 0;
            // Integer Random.Range excludes the upper bound, so this picks 1 or 2, giving
            // "PickUp1" or "PickUp2".
            tRandom = Random.Range(1, 3);
            RoleRunLogic.m_pIns.PlayHeroSound("PickUp" + tRandom);

            GameObject obj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GET_ITEM,
                transform.position + new Vector3(0, -1, 3), transform.rotation);
            RootObj.SetActive(false);
        }
        else
        {
            // Other colliders are made to ignore this trigger so they stop raising further enter
            // events against it.
            Physics.IgnoreCollision(other, collider);
        }

    }

    void OnBecameInvisible()
    {
        // With the collider off while off screen, nothing unseen can pick the item up;
        // OnBecameVisible turns it back on.
        if (collider != null)
        {
            collider.enabled = false;
        }

    }
    void OnBecameVisible()
    {
        if (collider != null)
        {
            collider.enabled = true;
        }
    }
	
	#endregion


    #region 响应事件




    #endregion

    #region 外部接口


    #endregion

    #region 类自用

    /// <summary>
    /// 2015.12.30 在录入道具的时候加入回调函数方便引导使用
    /// </summary>
    private void callBack()
    {
        SoundController.m_pIns.PlaySoundByName("GetProp");

        int tRandom = 0;
        tRandom = Random.Range(1, 3);
        RoleRunLogic.m_pIns.PlayHeroSound("PickUp" + tRandom);

        // The item is added to the player through RoleLogic, after the sounds and before the
        // effect and hiding.
        RoleLogic.m_pIns.AddItem(ItemType);

        GameObject obj = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GET_ITEM,
            transform.position + new Vector3(0, -1, 3), transform.rotation);
        RootObj.SetActive(false);
    }
    #endregion
}
