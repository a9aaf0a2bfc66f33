/*
 * Specialises Hero for an NPC runner whose attacks fetch a pooled weapon. Each attack picks one of
 * two rival weapon roots and resets and hides any weapon already under it. It then takes a weapon
 * of a random type from WeaponTypeLst out of NPCWeaponManager and initialises it for this NPC type
 * and root. Finally it hands the weapon back to the manager for collection with a value of 2.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
public class NPCHero : Hero{

    public PKNPCType CurNPCType;

    public GameObject WeaponRivalRoot;

    public GameObject WeaponRivalRoot2;

    public override void OnEnable()
    {
        
        // Falls back to the first rival root when no weapon root is set.
        if (WeaponRoot == null)
        {
            WeaponRoot = WeaponRivalRoot;
        }

    }
    
    public override Weapon CreateWeapon( float _attack = 1, bool _attack1 = false )
    {
        if (_attack1)
        {
            WeaponRoot = WeaponRivalRoot;
        }
        else
        {
            WeaponRoot = WeaponRivalRoot2;
        }
        
        NPCWeapon tWeapon = WeaponRoot.GetComponentInChildren<NPCWeapon>();
        if (tWeapon != null)
        {
            tWeapon.Reset();
            tWeapon.gameObject.SetActive(false);
        }

        // Random.Range with int bounds excludes the upper one, so any index of WeaponTypeLst can
        // be picked.
        tWeapon = NPCWeaponManager.m_pIns.GetWeapon( WeaponTypeLst[UnityEngine.Random.Range(0,WeaponTypeLst.Count)] );
        tWeapon.Init(CurNPCType,WeaponRoot.transform,_attack);
        return tWeapon;
    }
    
    public override void Attack(float _attack = 1, bool _attack1 = false)
    {
        weapon = CreateWeapon( _attack,_attack1 );
        if (weapon == null)
        {
            Debug.LogError("weapon is null !!!!");
        }
        NPCWeaponManager.m_pIns.CollectWeapon((NPCWeapon)weapon, 2f);
    }
}
