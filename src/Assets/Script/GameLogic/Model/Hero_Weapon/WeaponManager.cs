/*
 * A pool of Weapon instances keyed by WeaponType that persists across scenes. GetWeapon takes the
 * oldest pooled weapon of a type, or instantiates PrefabLst at the type's numeric value, so
 * PrefabLst must be ordered by WeaponType. CollectWeapon returns a weapon and hides it. The timed
 * overload waits, resets the weapon, then returns it. weaponMap is created in Start, so no pool
 * call may come before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class WeaponManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. If more than one manager exists, the last to wake becomes the instance.
    /// </summary>
    public static WeaponManager m_pIns = null;



    private void Awake()
    {
        m_pIns = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        init();
    }
    
    public List<GameObject> PrefabLst;
    
    IDictionary<WeaponType, IList<Weapon>> weaponMap;

    private void init()
    {
        weaponMap = new Dictionary<WeaponType, IList<Weapon>>();
    }

    public Weapon GetWeapon(WeaponType _weaponType)
    {
        GameObject go = PrefabLst[(int)_weaponType];
        Weapon _weapon=null;
        // A pooled weapon is removed from its list when handed out, so it cannot be handed out
        // twice until collected again.
        if (weaponMap.ContainsKey(_weaponType) && weaponMap[_weaponType] != null && weaponMap[_weaponType].Count > 0)
        {
            _weapon = weaponMap[_weaponType][0];
            weaponMap[_weaponType].RemoveAt(0);
        }
        if (_weapon == null)
        {
            // A new instance is made only when the pool for that type is empty or missing.
            GameObject newWeapon = (GameObject)GameObject.Instantiate(go, Vector3.zero, go.transform.localRotation);
            _weapon = newWeapon.GetComponent<Weapon>();
        }

        return _weapon;
    }

    public void CollectWeapon(Weapon _weapon)
    {
        if (!weaponMap.ContainsKey(_weapon.WeaponType))
        {
            IList<Weapon> newList = new List<Weapon>();
            newList.Add(_weapon);
            weaponMap.Add(_weapon.WeaponType,newList);
        }
        else
        {
            weaponMap[_weapon.WeaponType].Add(_weapon);
        }
        _weapon.gameObject.SetActive(false);
    }

    /// <summary>
    /// The coroutine runs on this persistent object, so the delayed return still happens after the
    /// thrower is disabled.
    /// </summary>
    IEnumerator delayCollect(Weapon _weapon,float _timeDelay)
    {
        yield return new WaitForSeconds(_timeDelay);
        _weapon.Reset();
        CollectWeapon(_weapon);
    }

    public void CollectWeapon(Weapon _weapon, float _timeDelay)
    {
        StartCoroutine(delayCollect(_weapon, _timeDelay));
    }


}
