/*
 * Drives one collectible coin. While on screen, LateUpdate picks the nearest collector as
 * m_pPlayer: the role, a PK NPC, the level NPC, or a chest monster. It spins the coin, pulls it
 * toward a collector that is sorbing, and calls PickCoin when the coin is close enough. PickCoin
 * credits the value and, through addOneCoin, starts a fly-off animation parented under Root.
 * OnBecameVisible enables this work; OnBecameInvisible disables it and recycles coins that were
 * sorbed or animating.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	/// <summary>
	/// Spin angle in degrees; LateUpdate keeps adding to it without wrapping.
	/// </summary>
	private float m_AngleY = 0;
	
	public int m_CoinValue;
	/// <summary>
	/// Current collector target, re-chosen every LateUpdate; sorb parenting, pickup distances and
	/// the pickup effect's parent all use it.
	/// </summary>
	private GameObject m_pPlayer = null;
	
	/// <summary>
	/// Captured in Awake and restored by reset(), because animUpdate enlarges localScale every
	/// frame.
	/// </summary>
	private Vector3 oriScale;
	
	private Quaternion m_BaseRotate = Quaternion.identity;
	private float m_RotateSpeed = 180.0f;
	
	/// <summary>
	/// Coin_Wait until a sorbing collector comes within sorb range, then Coin_Sorb; PickCoin sets
	/// it back to Coin_Wait.
	/// </summary>
	private CoinState m_State = CoinState.Coin_Wait;
	/// <summary>
	/// True when the target is the role. False with chestState set means the chest monster; false
	/// with chestState clear means an NPC. PickCoin branches on this pair.
	/// </summary>
	private bool roleSelfState = true;
	
	private bool chestState = false;
	/// <summary>
	/// Set by OnBecameVisible and cleared by OnBecameInvisible, so off-screen coins skip LateUpdate
	/// entirely.
	/// </summary>
	private bool activeState = false;
	
	private void Awake() {
		oriScale = transform.localScale;
		m_BaseRotate = transform.localRotation;
		
		m_pPlayer = RoleControl.m_pIns.gameObject;
		// Normalized once so animUpdate moves at m_Speed units per second; the default (-0.5, 0.8,
		// -0.3) has length about 0.99.
		m_Dir.Normalize();
		
		Root = CoinAnim.m_pIns.transform;
	}
	
	void Start() {
		
		transform.localRotation = m_BaseRotate;
		
		startAnimState = false;
		posIndex = 0;
		needRecycleState = false;
	}
	
	public void SetAngle(float angle) {
		// C# % keeps the sign, so 370 gives 10 and -370 gives -10.
		m_AngleY = angle % 360;
	}
	
	/// <summary>
	/// Delay handed to RecycleEffectObj for the pickup effect.
	/// </summary>
	public float LiftTime = 0.2f;
	/// <summary>
	/// Runs only when the game is unpaused and the coin is visible. Once picked up, only the
	/// fly-off animation runs.
	/// </summary>
	void LateUpdate() {
		if (GameUIController.m_pIns.m_PauseGame) {
			return;
		}
		
		if (!activeState) {
			return;
		}

		if (startAnimState) {
			animUpdate();
			return;
		}
		
		// Starts huge so the first candidate measured always becomes the target.
		float minDistance = int.MaxValue;
		
		if (PKRunningLogic.m_pIns.BeInPKModel) {
			for (int i = 0; i < PKLogic.m_pIns.NPCLst.Count; i++) {
				var item = PKLogic.m_pIns.NPCLst[i];
				// Null or inactive NPC slots are skipped.
				if (item.NPC4ThisTurn == null || !item.NPC4ThisTurn.activeSelf) continue;
				float curDistance = 0f;
				// Collectors with BeInTitan set are measured from a point 3.5 units above their
				// position.
				if(item.NPC4ThisTurn.GetComponent<PKControl>().BeInTitan) {
					curDistance = Vector3.Distance(item.NPC4ThisTurn.transform.position + new Vector3(0f, 3.5f, 0f), transform.position);
				} else {
					curDistance = Vector3.Distance(item.NPC4ThisTurn.transform.position, transform.position);
				}
				if (curDistance < minDistance) {
					m_pPlayer = item.NPC4ThisTurn;
					Root = m_pPlayer.transform;
					minDistance = curDistance;
					roleSelfState = false;
				}
			}
			
			float distance = 0f;
			if(RoleRunLogic.m_pIns.BeInTitan) {
				distance = Vector3.Distance(RoleControl.m_pIns.transform.position + new Vector3(0f, 3.5f, 0f), transform.position);
			} else {
				distance = Vector3.Distance(RoleControl.m_pIns.transform.position, transform.position);
			}
			
			// The role is checked last and wins only if strictly closer than every NPC, so on a
			// tie the NPC keeps the coin.
			if (distance < minDistance) {	
				roleSelfState = true;
				m_pPlayer = RoleControl.m_pIns.gameObject;
				Root = CoinAnim.m_pIns.transform;
			}
		} else if (Singleton<LevelTargetManager>.Instance.IsInLevelModel && Singleton<LevelNPCLogic>.Instance.CurNPCObj != null) {
			float disToPK = 0f;
			if (Singleton<LevelNPCLogic>.Instance.CurNPCControl.BeInTitan) {
				disToPK = Vector3.Distance(Singleton<LevelNPCLogic>.Instance.CurNPCObj.NPC4ThisTurn.transform.position + new Vector3(0f, 3.5f, 0f), transform.position);
			} else {
				disToPK = Vector3.Distance(Singleton<LevelNPCLogic>.Instance.CurNPCObj.NPC4ThisTurn.transform.position, transform.position);
			}
			
			float oriDis = 0f;
			if(RoleRunLogic.m_pIns.BeInTitan) {
				oriDis = Vector3.Distance(RoleControl.m_pIns.transform.position + new Vector3(0f, 3.5f, 0f), transform.position);
			} else {
				oriDis = Vector3.Distance(RoleControl.m_pIns.transform.position, transform.position);
			}
			
			if (oriDis < disToPK) {
				roleSelfState = true;
				m_pPlayer = RoleControl.m_pIns.gameObject;
				Root = CoinAnim.m_pIns.transform;
			} else {
				m_pPlayer = Singleton<LevelNPCLogic>.Instance.CurNPCObj.NPC4ThisTurn;
				Root = m_pPlayer.transform;
				roleSelfState = false;
			}
		} else {
			// The chest monster counts only while its collect goal includes coins and its state is
			// neither Dismiss nor Dead. Root is not changed for it.
			if(ChestMonsterLogicManager.m_pIns != null && ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic != null 
			   && ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.DestCollectTypeHasCoin() 
			   && ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurState != ChestMonsterState.Dismiss 
			   && ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurState != ChestMonsterState.Dead) {
				float chestDist = 0f;
				chestDist = Vector3.Distance(ChestMonsterLogicManager.m_pIns.transform.position, transform.position);
				if (chestDist < minDistance) {
					roleSelfState = false;
					chestState = true;
					m_pPlayer = ChestMonsterLogicManager.m_pIns.CurChestMonsterControl.gameObject;
					minDistance = chestDist;
				}
			} else {
				chestState = false;
			}

			float distance = 0f;
			if (RoleRunLogic.m_pIns.BeInTitan) {
				distance = Vector3.Distance(RoleControl.m_pIns.transform.position + new Vector3(0f, 3.5f, 0f), transform.position);
			} else {
				distance = Vector3.Distance(RoleControl.m_pIns.transform.position, transform.position);
			}
			
			if (distance < minDistance) {	
				roleSelfState = true;
				chestState = false;
				m_pPlayer = RoleControl.m_pIns.gameObject;
				Root = CoinAnim.m_pIns.transform;
			}
		}
		
		// Beyond 35 units from the chosen target, the coin neither spins nor can be collected.
		if (Vector3.Distance(m_pPlayer.transform.position, transform.position) > 35f) {
			return;
		}
		
		// At 180 degrees per second and 60 fps, each frame adds 3 degrees. The spin is applied on
		// top of the base rotation.
		float rotateDelta = m_RotateSpeed * Time.deltaTime;
		m_AngleY += rotateDelta;
		
		Quaternion rotate = Quaternion.AngleAxis(m_AngleY, Vector3.up);
		transform.localRotation = rotate * m_BaseRotate;	
		
		// A target 10 or more units above the coin stops processing after the spin, with no sorb
		// and no pickup.
		if (m_pPlayer.transform.position.y - gameObject.transform.position.y >= 10) return;
		
		PKControl pkControl = null;
		if(!roleSelfState && !chestState) {
			pkControl = m_pPlayer.GetComponent(typeof(PKControl)) as PKControl;
		}
		
		// Sorbing starts only from Coin_Wait. For the role it needs RoleRunLogic.BeSorbCoin; for
		// an NPC, its PKControl.BeSorbCoin. The chest monster never sorbs.
		if (m_State == CoinState.Coin_Wait && (roleSelfState && RoleRunLogic.m_pIns.BeSorbCoin() || (!roleSelfState && pkControl != null && pkControl.BeSorbCoin() && !chestState))) {
			// Distance is measured on the XZ plane only and compared squared against
			// _sorbDistance.
			Vector3 fPos = transform.position;
			fPos.y = 0;
			
			Vector3 sPos = m_pPlayer.transform.position;
			sPos.y = 0;
			
			Vector3 dis = sPos - fPos;
			if (dis.sqrMagnitude < _sorbDistance) {
				m_State = CoinState.Coin_Sorb;
				// Parenting under the target makes the Sorb movement relative to it.
				// needRecycleState lets OnBecameInvisible recycle the coin if it is never picked.
				gameObject.transform.parent = m_pPlayer.transform; 
				needRecycleState = true;
				return;
			}
		}
		
		// Moves the coin in the target's local space toward (0, 1, 0) at COIN_SORB_SPEED units per
		// second.
		if (m_State == CoinState.Coin_Sorb) {
			var oriPos = transform.localPosition;
			Vector3 endPos = Vector3.up;
			Vector3 dir = endPos - oriPos;
			Vector3 tDir = dir.normalized;
			
			Vector3 newPos = transform.localPosition;
			newPos += tDir * Time.deltaTime * Common.COIN_SORB_SPEED;
			transform.localPosition = newPos;
		}
		
		if (m_pPlayer != null) {
			// A role or NPC with BeInTitan uses a box test on X (under 0.9) and Z (under 0.75) at
			// any height.
			if(roleSelfState && RoleRunLogic.m_pIns.BeInTitan) {
				if((Mathf.Abs(m_pPlayer.transform.position.z - (transform.position.z)) < 0.75) && 
				   (Mathf.Abs(m_pPlayer.transform.position.x - (transform.position.x)) < 0.9f)) {
					PickCoin();
				}
			} else if (!roleSelfState && !chestState && pkControl.BeInTitan) {
				if((Mathf.Abs(m_pPlayer.transform.position.z - (transform.position.z)) < 0.75) && 
				   (Mathf.Abs(m_pPlayer.transform.position.x - (transform.position.x)) < 0.9f)) {
					PickCoin();
				}
			} else {
				// Otherwise a sphere is centred 0.7 above the target, with radius 2.8 while
				// sorbing and 1.8 otherwise. A thin box (y under 1.3, z under 0.2, x under 0.9)
				// also counts. For example, a waiting coin 2.0 from the centre misses the sphere
				// but is still picked if it sits inside the box.
				float dis = (m_State == CoinState.Coin_Sorb) ? 2.8f : 1.8f;
				if(Vector3.Distance(m_pPlayer.transform.position + Vector3.up * 0.7f, transform.position) < dis) {
					PickCoin();
				} else if((Mathf.Abs(m_pPlayer.transform.position.y - (transform.position.y)) < 1.3f) &&
				   		(Mathf.Abs(m_pPlayer.transform.position.z - (transform.position.z)) < 0.2f) &&
				   		(Mathf.Abs(m_pPlayer.transform.position.x - (transform.position.x)) < 0.9f)) {
					PickCoin();
				}
			}
		}
	}
	
	/// <summary>
	/// Parent for the fly-off animation: CoinAnim for the role, the NPC's own transform for an NPC.
	/// </summary>
	public Transform Root;
	/// <summary>
	/// Set by addOneCoin; afterwards LateUpdate only calls animUpdate until reset.
	/// </summary>
	private bool startAnimState = false;
	
	/// <summary>
	/// Credits the coin according to the target kind, then returns m_State to Coin_Wait.
	/// </summary>
	void PickCoin() {
		if(roleSelfState) {
			// If the role is dead, nothing is credited and no animation starts.
			if(!RoleControl.m_pIns.m_bDead) {
				RoleRunLogic.m_pIns.AddCoin(m_CoinValue);
				addOneCoin();				
				SoundController.m_pIns.PlaySoundByName("Coins");			
				var effect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GET_COIN, transform.position, Quaternion.identity, false);
				if (effect != null) {
					effect.transform.parent = m_pPlayer.transform;
					effect.transform.localPosition = new Vector3(0, 1, 0);
		            EffectFactory.m_pInstance.RecycleEffectObj(effect, LiftTime);
				}
				
				// While the magnet is active, each coin also counts toward the SORB_COIN_MAGNET
				// level goal.
				if (RoleRunLogic.m_pIns.InSorbCoin) {
					LevelStatistic.m_pIns.UpdateCurLevelTarget(LEVEL_GOAL_TYPE.SORB_COIN_MAGNET, m_CoinValue);
				}
			}
		} else if(!roleSelfState && chestState) {
			// Chest pickups add gold and one Coin collection item, with no sound or effect.
			ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurStatisticsInfo.Gold += m_CoinValue;
			ChestMonsterLogicManager.m_pIns.CurChestMonsterLogic.CurCollectionInfo.CollectionItem(StudyItemType.Coin, 1);
			addOneCoin();
		} else {
			// NPC gold goes to the statistics entry keyed by that NPC's CurNPCType.
			PKLogic.m_pIns.CurNPCMap[m_pPlayer.GetComponent<PKControl>().CurNPCType].CurStatisticsInfo.Gold += m_CoinValue;
			addOneCoin();
			SoundController.m_pIns.PlaySoundByName("Coins");
			var effect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GET_COIN, transform.position, Quaternion.identity, false);
			if (effect != null) {
				effect.transform.parent = m_pPlayer.transform;
				effect.transform.localPosition = new Vector3(0, 1, 0);
	            EffectFactory.m_pInstance.RecycleEffectObj(effect, LiftTime);
			}
		}
		
		m_State = CoinState.Coin_Wait;
	}
	
	/// <summary>
	/// If the coin was animating, reset() recycles it and restores its scale. If it was only
	/// sorbed, it is recycled here. A coin that was never touched stays in place for reuse.
	/// </summary>
	void OnBecameInvisible() {
		activeState = false;
		
		if (startAnimState) {
			reset();
		}
		else if (needRecycleState) {
			needRecycleState = false;
			recycleGameObject();
		}
		
		m_State = CoinState.Coin_Wait;
		transform.localRotation = m_BaseRotate;
	}
	
	void reset() {
		startAnimState = false;
		needRecycleState = false;
		recycleGameObject();
		
		transform.localScale = oriScale;
	}
	
	/// <summary>
	/// An inactive object is not passed to SceneManager.
	/// </summary>
	void recycleGameObject() {
		if (gameObject.activeSelf) {
			SceneManager.m_pIns.RecycleGameObject(gameObject);
		}
	}
	
	/// <summary>
	/// Each time the coin comes on screen, the target falls back to the role until LateUpdate
	/// chooses again.
	/// </summary>
	void OnBecameVisible() {
		activeState = true;
		
		m_pPlayer = RoleControl.m_pIns.gameObject;
		roleSelfState = true;
		
		Root = CoinAnim.m_pIns.transform;
	}
	
	/// <summary>
	/// Stored squared to match the sqrMagnitude comparison in LateUpdate.
	/// </summary>
	static float _sorbDistance = Common.COIN_SORB_DIS * Common.COIN_SORB_DIS;
	
	#region Start Position Info
	/// <summary>
	/// Five start offsets cycled through by posIndex so that consecutive pickups spread out.
	/// </summary>
	static Vector3[] m_StartPos = {
		new Vector3(-0.6f, 1.0f, 3.5f), 
		new Vector3(-0.8f, 1.2f, 3.5f), 
		new Vector3(-0.4f, 0.8f, 3.5f), 
		new Vector3(-0.8f, 0.8f, 3.5f), 
		new Vector3(-0.4f, 1.2f, 3.5f)
	};
	#endregion
	
	/// <summary>
	/// Reparents the coin under Root at the next start offset. The same random jitter in [-0.1,
	/// 0.1] is added on all three axes. The integer Random.Range gives a whole-degree tilt from -30
	/// to 29. posIndex wraps to 0 after the fifth offset.
	/// </summary>
	void addOneCoin() {
		startAnimState = true;
		
		transform.parent = Root;
		
		float oddInt = Random.Range(-0.1f, 0.1f);
		transform.localPosition = m_StartPos[posIndex] + new Vector3(oddInt, oddInt, oddInt);

		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		
		float offsetIncline = Random.Range(-30, 30);
		Quaternion coinInclineQua = Quaternion.AngleAxis(offsetIncline, Vector3.forward);
		transform.localRotation = coinInclineQua;
		
		posIndex++;
		if (posIndex >= m_StartPos.Length) {
			posIndex = 0;
		}
	}
	
	/// <summary>
	/// Per-coin counter; Start resets it to 0.
	/// </summary>
	int posIndex = 0;
	
	bool needRecycleState = false;
	
	public Vector3 m_Dir = new Vector3(-0.5f, 0.8f, -0.3f);
	public float m_Speed = 10.0f;
	
	/// <summary>
	/// Static, so every coin shares this roll rate in degrees per second.
	/// </summary>
	public static float FLY_ROTATE_SPEED = 1000.0f;

	/// <summary>
	/// Moves along m_Dir at m_Speed in Root's space and rolls about local X. Scale multiplies by 1
	/// + 1.5·dt each frame; at 60 fps that is 1.025 per frame, about 4.4 times per second.
	/// </summary>
	void animUpdate() {
		transform.localPosition += m_Speed * Time.deltaTime * m_Dir;
		transform.localScale *= 1.5f * Time.deltaTime + 1.0f;
		
		float rotateSpeed = FLY_ROTATE_SPEED * Time.deltaTime;
		Quaternion inclineRotate = Quaternion.AngleAxis(rotateSpeed, Vector3.right);
		Quaternion curRotate = transform.localRotation;
		transform.localRotation = curRotate * inclineRotate;
	}
}
