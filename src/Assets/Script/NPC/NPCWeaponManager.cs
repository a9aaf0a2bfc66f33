/*
 * Pools NPC weapons by WeaponType. GetWeapon hands out the first pooled instance or instantiates a
 * prefab loaded from Resources. CollectWeapon puts one back and deactivates it, either at once or
 * after a delay through a coroutine. Awake publishes the instance in m_pIns, and Start creates the
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NPC投掷武器管理
/// </summary>
public class NPCWeaponManager : MonoBehaviour
{
    public static NPCWeaponManager m_pIns = null;
    private IDictionary<WeaponType, IList<NPCWeapon>> weaponMap;

    private void Awake()
    {
        m_pIns = this;
    }

    // Use this for initialization
    private void Start()
    {
        // weaponMap exists only after Start, so GetWeapon or CollectWeapon called earlier fail
        // with a null reference.
        init();
    }

    private void init()
    {
        weaponMap = new Dictionary<WeaponType, IList<NPCWeapon>>();
    }

    public NPCWeapon GetWeapon(WeaponType _weaponType)
    {
        NPCWeapon weapon = null;
        // A missing, null or empty list falls through to creating a new instance.
        if (weaponMap.ContainsKey(_weaponType) && null != weaponMap[_weaponType]
            && weaponMap[_weaponType].Count > 0)
        {
            // Pooled weapons come back still inactive, as CollectWeapon left them; the caller must
            // activate them.
            weapon = weaponMap[_weaponType][0];
            weaponMap[_weaponType].RemoveAt(0);
        }
        if (null == weapon)
        {
            // The prefab path is NPC/Weapon/ followed by the enum value's name; the new instance
            // is placed at the origin with the prefab's rotation.
            var tempObj = Resources.Load(@"NPC/Weapon/" + _weaponType.ToString());
            var temp = tempObj as GameObject;
            var newObj = GameObject.Instantiate(temp, Vector3.zero, temp.transform.localRotation) as GameObject;
            weapon = newObj.GetComponent<NPCWeapon>();
            tempObj = null;
            Resources.UnloadAsset(tempObj);
        }
        return weapon;
    }

    public void CollectWeapon(NPCWeapon _weapon)
    {
        // The first return of a type creates its list; duplicates are not checked, so collecting
        // the same weapon twice pools it twice.
        if (!weaponMap.ContainsKey(_weapon.WeaponType))
        {
            IList<NPCWeapon> weaponList = new List<NPCWeapon>();
            weaponList.Add(_weapon);
            weaponMap.Add(_weapon.WeaponType, weaponList);
        }
        else
        {
            weaponMap[_weapon.WeaponType].Add(_weapon);
        }

        _weapon.gameObject.SetActive(false);
    }

    private IEnumerator delayCollect(NPCWeapon _weapon, float _timeDelay)
    {
        yield return new WaitForSeconds(_timeDelay);
        // Only this delayed path calls Reset before pooling; the immediate CollectWeapon does not.
        _weapon.Reset();
        CollectWeapon(_weapon);
    }

    public void CollectWeapon(NPCWeapon _weapon, float _timeDelay)
    {
        // The wait runs as a coroutine on this component, so it stops if this GameObject is
        // deactivated or destroyed first.
        StartCoroutine(delayCollect(_weapon, _timeDelay));
    }
}
