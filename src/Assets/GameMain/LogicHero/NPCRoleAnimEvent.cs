/*
 * Receives animation events on an NPC model and turns them into face changes, weapon throws and
 * camera-shake effects. It uses the PKControl and NPCHero found on the same object in Awake. The
 * look-ahead events change the expression only when the NPC is not dashing and its TextureBackLst
 * is empty. While enabled, it listens to the controller's titan state change and resets the face
 * when titan begins outside a dash. SwitchCloth adds the first-child renderer of each suit root to
 * m_HeroRenderers without duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogicNew.ItemLogic;
public class NPCRoleAnimEvent : MonoBehaviour {
    public bool m_bKilling;

    public bool m_bKillingWithWave;
    public bool m_IsDeathModel;

    public GameObject m_LaserEffect;

    public NPCRoleAnimEvent m_RoleAnimEvent;

    public GameObject m_HeroModel;

    public List<Renderer> m_HeroRenderers;
    public Transform HPTipRootTrans;

    public Transform m_RolePosObj;

    public ExpressionLogic m_ExpressionLogicObj;

    NPCHero hero;
    public PKControl ThisNPCControl;

    /// <summary>
    /// OnEnable subscribes through ThisNPCControl, so this lookup must run first; Unity calls Awake
    /// before OnEnable on the same object.
    /// </summary>
    void Awake()
    {
        hero = gameObject.GetComponent<NPCHero>();
        ThisNPCControl = gameObject.GetComponent<PKControl>();
    }

    public void _event_lookhead_start()
    {
        // Skipped during a dash or while TextureBackLst holds entries.
        if (ThisNPCControl.BeInDash || ThisNPCControl.CurRoleTextureLogic.TextureBackLst.Count > 0)
        {
            return;
        }
        m_ExpressionLogicObj.MadeAFace();
    }

    public void _event_lookhead_end()
    {
        if (ThisNPCControl.BeInDash || ThisNPCControl.CurRoleTextureLogic.TextureBackLst.Count > 0)
        {
            return;
        }
        m_ExpressionLogicObj.MadeAFaceReset();
    }
    
    public void _event_weaponaway_start()
    {
        hero.ThrowAwayWeapon();
    }

	public void _event_ShakeCamera() {
		// Only shakes while this NPC is titan and the game is not paused.
		if( !ThisNPCControl.BeInTitan || GameUIController.m_pIns.m_PauseGame ) {
			return;
		}
		// The one-shot effect is parented to the NPC and nudged 0.1 up and 0.2 forward in local
		// space, so it moves with the model.
		GameObject tFXEffect = PrefabInterface.m_pIns.PlayEffectOneShot(1, transform.position); 
		tFXEffect.transform.parent = this.transform;                                    
		tFXEffect.transform.localPosition += new Vector3(0, 0.1f, 0.2f);
		// The Giant sound is skipped while RoleRunLogic is itself in titan state.
		if (!RoleRunLogic.m_pIns.BeInTitan) {
			SoundController.m_pIns.PlaySoundByName("Giant");
		}	
	}
	void OnEnable() {
		ThisNPCControl.OnTitanStateChange += onTitanStateChangeHandler;
	}
	
	void OnDisable() {
		ThisNPCControl.OnTitanStateChange -= onTitanStateChangeHandler;
	}
	
	private void onTitanStateChangeHandler( bool _beInTitanState )
	{
		if (_beInTitanState && m_ExpressionLogicObj != null && !ThisNPCControl.BeInDash) {
			m_ExpressionLogicObj.MadeAFaceReset();
		}
	}

    public void SwitchCloth(HeroSuitManager _heroSuitManager)
    {
        List<GameObject> tHeroSuitRoot = _heroSuitManager.HeroSuitRoot;
        if (tHeroSuitRoot != null)
        {
            for (int i = 0; i < tHeroSuitRoot.Count; i++)
            {
                // Suit roots without children add nothing; only the first child's renderer is
                // taken.
                if (tHeroSuitRoot[i].transform.childCount > 0)
                {
                    Renderer tRenderer = tHeroSuitRoot[i].transform.GetChild(0).GetComponent<Renderer>();
                    if (!m_HeroRenderers.Contains(tRenderer))
                    {
                        m_HeroRenderers.Add(tRenderer);
                    }
                }
            }
        }

        // The BHFather suit also resets the face after the switch.
        if (_heroSuitManager.RoleType == GameLogicNew.RoleLogicNew.HeroType.BHFather )
        {
        	m_ExpressionLogicObj.MadeAFaceReset();
        }
    }
}
