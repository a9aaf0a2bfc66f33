/*
 * Gives a hero model its weapon and runs one throw. Attack calls CreateWeapon, which hides any
 * weapon still under WeaponRoot and takes a pooled one from WeaponManager chosen by hero type and
 * current suit. If RoleControl has attacks left, the weapon is thrown, a per-hero sound plays, and
 * ContinueAttack2 is scheduled after AttackSpace. In every case the weapon is handed back to
 * WeaponManager two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hero : MonoBehaviour {
    /// <summary>
    /// Read with GameRunningData.CurHeroType minus one, so hero types 1 to 8 map in order onto
    /// these eight entries.
    /// </summary>
    private static string[] WeaponSoundName = new string[]{
                            "Attack Son","Attack Son","Attack Mum","Attack Mianhuatang","Attack Xiaoming","Attack Mianhuatang","Attack Son","Attack Son"};
    
    public int HeroType;
    public List<WeaponType> WeaponTypeLst;

    protected Weapon weapon;

    public GameObject ShoeRoot;
    public GameObject WeaponRoot;
    public GameObject Wing;


    public virtual void OnEnable()
    {
    }

    public virtual Weapon CreateWeapon(float _attack = 1, bool _attack1 = false)
    {
        // Any weapon still parented here from an earlier attack is reset and hidden before a new
        // one is taken, so only the new one shows in the hand.
        Weapon nowWeapon = WeaponRoot.GetComponentInChildren<Weapon>();
        if(nowWeapon!=null)
        {
            nowWeapon.Reset();
            nowWeapon.gameObject.SetActive(false);
        }
        int suitIndex = ExMethod.GetSuitIndex(Singleton<SuitManager>.Instance.NowDressSuit(HeroType));
        // Each hero type owns a block of four consecutive WeaponType values, one per suit. For
        // example, HeroType 2 with suit index 3 gives (2-1)*4+3-1 = 6. PrefabLst in WeaponManager
        // must hold a prefab at that index.
        nowWeapon = WeaponManager.m_pIns.GetWeapon((WeaponType)((HeroType - 1) * 4 + suitIndex - 1));//武器随服装改变
        nowWeapon.Init(WeaponRoot.transform, _attack);
        
        return nowWeapon;
    }

    public virtual void Attack(float _attack = 1,bool _attack1=false)
    {
        weapon=CreateWeapon(_attack);
        if(weapon==null)
        {
            Debug.LogError("weapon is null !!!!");
        }
        // Without attacks left, the weapon is created but not thrown. It is still collected below.
        if (RoleControl.m_pIns.CurAttackNum > 0)
            throwAway();

        // Collection is timed from the start of the attack, not from a hit, so a thrown weapon has
        // two seconds of flight before it is reset and pooled.
        WeaponManager.m_pIns.CollectWeapon(weapon,2f);
    }

    void throwAway()
    {
        ThrowAwayWeapon();
		RoleControl.m_pIns.HaveWeaponInHand = false;
		int heroType = GameRunningData.m_pIns.CurHeroType;
		SoundController.m_pIns.PlaySoundByName(WeaponSoundName[heroType-1]);
		// Invoke finds the method by its string name, so renaming continueAttack2 stops the
		// follow-up attack without any compile error.
		Invoke("continueAttack2", RoleControl.m_pIns.AttackSpace);
    }

    void continueAttack2()
    {
        RoleControl.m_pIns.ContinueAttack2();
    }

    public void ThrowAwayWeapon()
    {
        weapon.ThrowAway();
    }
    public void immediatelyCollect()
    {
        // Hides the last weapon at once instead of waiting for the timed collection. The pending
        // collection still returns it to the pool.
        if (weapon != null)
        {
            weapon.Reset();
            weapon.gameObject.SetActive(false);
        }
    }
    public void ShowHeroWing()
    {
        Wing.SetActive(true);
    }
    public void HideHeroWing()
    {
        Wing.SetActive(false);
    }

}
