/*
 * Puts a suit on a hero model. ChangeSuit hides the first child under every pendant root, swaps
 * the body texture and notifies the RoleTexture and the role or NPC animation-event component. It
 * then toggles glasses and the FOURTH-suit effects, shows or creates the pendants listed for this
 * hero and suit, and rescales their particles. Pendant roots are matched by GameObject name
 * against the CSV entries, and only a root's first child is ever shown or hidden. For BHMother,
 * weapons can sit on separate run and attack mounts, and SetMotherWeaponPos moves them between
 * these.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RoleLogicNew = GameLogicNew.RoleLogicNew;
using UnityEngine;

public class HeroSuitManager : MonoBehaviour
{
	/// <summary>
	/// Particle scale factors for one role type, chosen by setEffScale according to where the model
	/// is shown.
	/// </summary>
	private struct scaleInfo
	{
		public float gameScale;

		public float upgradeScale;

		public float characterScale;

		public scaleInfo(float _game, float _upgrade, float _chara)
		{
			gameScale = _game;
			upgradeScale = _upgrade;
			characterScale = _chara;
		}
	}

	public GameObject HeroBody;

	public List<GameObject> HeroSuitRoot;

	public int RoleType;

	private List<GameObject> suitCacheList;

	private RoleTexture _roleTexture;

	private RoleAnimEvent _roleAnimEvent;

	private NPCRoleAnimEvent _npcAnimEvent;

	[SerializeField]
	private GameObject glassObj;

	[SerializeField]
	private GameObject[] clothSEff;

	[SerializeField]
	private GameObject[] motherRunWeaponPos;

	[SerializeField]
	private GameObject[] motherAttackWeaponPos;

	private static string weaponStr_S = "Mom_Queen_Weapon";

	private static string weaponStr_A = "Mom_Toona_Umbrella";

	/// <summary>
	/// Keyed by RoleType and indexed directly, so a role with no entry throws KeyNotFoundException
	/// once a game or upgrade scale is needed. For example, RoleType 8 in game scales pendant
	/// particles to 0.72.
	/// </summary>
	private static readonly IDictionary<int, scaleInfo> scaleMap = new Dictionary<int, scaleInfo>
	{
		{
			1,
			new scaleInfo(0.55f, 0.55f, 1f)
		},
		{
			2,
			new scaleInfo(0.5f, 0.55f, 1f)
		},
		{
			3,
			new scaleInfo(0.55f, 0.55f, 1f)
		},
		{
			4,
			new scaleInfo(0.55f, 0.55f, 1f)
		},
		{
			5,
			new scaleInfo(0.6f, 0.55f, 1f)
		},
		{
			6,
			new scaleInfo(0.51f, 0.55f, 1f)
		},
		{
			7,
			new scaleInfo(0.55f, 0.55f, 1f)
		},
		{
			8,
			new scaleInfo(0.72f, 0.55f, 1f)
		}
	};

	/// <summary>
	/// The component is fetched once from this GameObject and cached. Unity's overloaded null check
	/// treats a destroyed component as null, so it is fetched again.
	/// </summary>
	private RoleTexture roleTexture
	{
		get
		{
			if (null == _roleTexture)
			{
				_roleTexture = GetComponent<RoleTexture>();
			}
			return _roleTexture;
		}
	}

	private RoleAnimEvent roleAnimEvent
	{
		get
		{
			if (null == _roleAnimEvent)
			{
				_roleAnimEvent = GetComponent<RoleAnimEvent>();
			}
			return _roleAnimEvent;
		}
	}

	private NPCRoleAnimEvent npcAnimEvent
	{
		get
		{
			if (null == _npcAnimEvent)
			{
				_npcAnimEvent = GetComponent<NPCRoleAnimEvent>();
			}
			return _npcAnimEvent;
		}
	}

	public virtual void ChangeSuit(CLOTH_INDEX_TYPE _index, bool _npc = false, bool _inGame = false)
	{
		// Hides the previous suit's pendants first, so only the new suit's entries end up visible.
		// Pendants are deactivated rather than destroyed, which lets a later call reuse them.
		for (int i = 0; i < HeroSuitRoot.Count; i++)
		{
			int childCount = HeroSuitRoot[i].transform.childCount;
			if (childCount > 0)
			{
				HeroSuitRoot[i].transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		// The mother's weapons may have been moved onto run mounts by SetMotherWeaponPos, where
		// the loop above does not reach them, so they are hidden here separately.
		if (RoleType == RoleLogicNew.HeroType.BHMother)
		{
			if (motherRunWeaponPos[0].transform.childCount != 0)
			{
				motherRunWeaponPos[0].transform.GetChild(0).gameObject.SetActive(false);
			}
			if (motherRunWeaponPos[1].transform.childCount != 0)
			{
				motherRunWeaponPos[1].transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		HeroBody.UnloadAndChangeTex(Singleton<SuitResourceManager>.Instance.GetTexName(RoleType, _index.GetSuitIndex()));
		roleTexture.SwitchCloth(this);
		// NPC and player models carry different animation-event components, and only the matching
		// one is told about the switch.
		if (_npc)
		{
			npcAnimEvent.SwitchCloth(this);
		}
		else
		{
			roleAnimEvent.SwitchCloth(this);
		}
		setGlass(_index);
		setClothSEff(_index == CLOTH_INDEX_TYPE.FOURTH);
		// FIRST has no pendants, so the method returns before the lookup. This also skips
		// setEffScale for FIRST.
		if (_index == CLOTH_INDEX_TYPE.FIRST)
		{
			return;
		}
		IList<string> clothPendentSprList = Singleton<ClothPendentInfoManager>.Instance.GetClothPendentSprList(RoleType, _index);
		for (int j = 0; j < clothPendentSprList.Count; j++)
		{
			// An entry is matched to a root by the root's name against the trimmed CSV text. An
			// entry with no matching root is logged and skipped.
			int rootIndex = -1;
			for (int k = 0; k < HeroSuitRoot.Count; k++)
			{
				if (HeroSuitRoot[k].name == clothPendentSprList[j].Trim())
				{
					rootIndex = k;
					break;
				}
			}
			if (rootIndex == -1)
			{
				Debug.LogError("could not found pendent: " + clothPendentSprList[j].Trim() + ", but the CSV has it !!!!!");
				continue;
			}
			// An empty root means the pendant was never created here or has been moved away. A
			// child already present is reused by activating it.
			if (HeroSuitRoot[rootIndex].transform.childCount == 0)
			{
				// For BHMother, a weapon parked on a run mount (slot 0 for FOURTH, slot 1
				// otherwise) is shown there instead of loading a second copy.
				if (RoleType == RoleLogicNew.HeroType.BHMother && motherRunWeaponPos[(_index == CLOTH_INDEX_TYPE.FOURTH) ? 0 : 1].transform.childCount != 0)
				{
					motherRunWeaponPos[(_index == CLOTH_INDEX_TYPE.FOURTH) ? 0 : 1].transform.GetChild(0).gameObject.SetActive(true);
					continue;
				}
				GameObject prefab = Resources.Load<GameObject>("Prefabs/Suits/" + clothPendentSprList[j].Trim());
				// The new pendant is parented under its root with zero local position and rotation
				// and unit scale, so it follows the root exactly.
				GameObject pendentObj = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, prefab.transform.localRotation);
				pendentObj.transform.parent = HeroSuitRoot[rootIndex].transform;
				pendentObj.transform.localPosition = Vector3.zero;
				pendentObj.transform.localEulerAngles = Vector3.zero;
				pendentObj.transform.localScale = Vector3.one;
			}
			else
			{
				HeroSuitRoot[rootIndex].transform.GetChild(0).gameObject.SetActive(true);
			}
		}
		setEffScale(_inGame);
	}

	/// <summary>
	/// Glasses show for XiaoMing unless FOURTH is worn, and for BHFather unless THIRD is worn. For
	/// other roles glassObj is left unchanged.
	/// </summary>
	private void setGlass(CLOTH_INDEX_TYPE _index)
	{
		if (glassObj == null)
		{
			return;
		}
		if (RoleType == RoleLogicNew.HeroType.XiaoMing)
		{
			glassObj.SetActive(_index != CLOTH_INDEX_TYPE.FOURTH);
		}
		else if (RoleType == RoleLogicNew.HeroType.BHFather)
		{
			glassObj.SetActive(_index != CLOTH_INDEX_TYPE.THIRD);
		}
	}

	/// <summary>
	/// Objects in clothSEff are active only while FOURTH is worn.
	/// </summary>
	private void setClothSEff(bool _show)
	{
		for (int i = 0; i < clothSEff.Length; i++)
		{
			clothSEff[i].SetActive(_show);
		}
	}

	/// <summary>
	/// Moves the mother's current weapon between run and attack mounts; slot 0 of each mount array
	/// holds the S weapon and slot 1 the A weapon. The weapon is sought first under its pendant
	/// root, then on the run mount. If neither has it, nothing moves.
	/// </summary>
	public void SetMotherWeaponPos(bool _isRun, bool _isS)
	{
		if (motherRunWeaponPos == null || motherAttackWeaponPos == null)
		{
			return;
		}
		string weaponName = ((!_isS) ? weaponStr_A : weaponStr_S);
		Transform weapon = null;
		for (int i = 0; i < HeroSuitRoot.Count; i++)
		{
			if (HeroSuitRoot[i].name == weaponName && HeroSuitRoot[i].transform.childCount != 0)
			{
				weapon = HeroSuitRoot[i].transform.GetChild(0);
				break;
			}
		}
		if (weapon == null && motherRunWeaponPos[(!_isS) ? 1 : 0].transform.childCount != 0)
		{
			weapon = motherRunWeaponPos[(!_isS) ? 1 : 0].transform.GetChild(0);
		}
		if (weapon == null)
		{
			Debug.Log("still is null !!!");
			return;
		}
		if (_isRun)
		{
			weapon.parent = motherRunWeaponPos[(!_isS) ? 1 : 0].transform;
		}
		else
		{
			weapon.parent = motherAttackWeaponPos[(!_isS) ? 1 : 0].transform;
		}
		// Resetting the local transform after reparenting places the weapon exactly on the new
		// mount.
		weapon.localPosition = Vector3.zero;
		weapon.localEulerAngles = Vector3.zero;
		weapon.localScale = Vector3.one;
	}

	/// <summary>
	/// Particle scale is the role's gameScale in game, its upgradeScale in the upgrade view, and 1
	/// otherwise; _inGame wins when both flags are set. For example, RoleType 2 gives 0.5 in game
	/// and 0.55 when upgrading.
	/// </summary>
	private void setEffScale(bool _inGame, bool _inUpgrade = false)
	{
		for (int i = 0; i < HeroSuitRoot.Count; i++)
		{
			if (HeroSuitRoot[i].transform.childCount != 0)
			{
				ParticleScaler_cloth scaler = HeroSuitRoot[i].transform.GetChild(0).gameObject.GetComponent<ParticleScaler_cloth>();
				if (scaler != null)
				{
					if (_inGame)
					{
						scaler.particleScale = scaleMap[RoleType].gameScale;
					}
					else if (_inUpgrade)
					{
						scaler.particleScale = scaleMap[RoleType].upgradeScale;
					}
					else
					{
						scaler.particleScale = 1f;
					}
				}
			}
		}
		for (int j = 0; j < clothSEff.Length; j++)
		{
			ParticleScaler_cloth component = clothSEff[j].GetComponent<ParticleScaler_cloth>();
			if (component == null)
			{
				continue;
			}
			if (_inGame)
			{
				// In game, the effect named Dad_HeadFire is turned off, though its scale is still
				// set.
				if ("Dad_HeadFire" == component.gameObject.name)
				{
					component.gameObject.SetActive(false);
				}
				component.particleScale = scaleMap[RoleType].gameScale;
			}
			else if (_inUpgrade)
			{
				component.particleScale = scaleMap[RoleType].upgradeScale;
			}
			else
			{
				component.particleScale = 1f;
			}
		}
	}

	public void SetUpgradeScale()
	{
		setEffScale(false, true);
	}

	public void ResetCharacterScale()
	{
		setEffScale(false);
	}
}
