/*
 * A dropped coin that spins about its Y axis and is collected when it comes close enough to the
 * player. Everything happens only while some camera renders it. SetState(Item_Sorb) reparents it
 * to the player so it moves toward a point one unit above the player's origin, and it is then
 * destroyed once it goes off-screen. pick plays the sound and effect unless the player is dead,
 * and always destroys the coin.
 */
using UnityEngine;

/// <summary>
/// 与掉落物品创建相关（目前为金币）
/// </summary>
public class ItemDrop : MonoBehaviour {
    private float angleY;
	private GameObject player;
    private float rotateSpeed = 180f;

    /// <summary>
    /// Captured in Start, so the spin is applied on top of the rotation the coin was created with.
    /// </summary>
    private Quaternion baseRotate = Quaternion.identity;

    DropItemState state = DropItemState.Item_Wait;

    void Start()
    {
		baseRotate = transform.localRotation;
		//获取玩家
		player = RoleControl.m_pIns.gameObject;
    }

    public void SetState(DropItemState _state)
    {
        state = _state;
        if (state == DropItemState.Item_Sorb)
        {
		// conditionY is true when the player is less than 10 units above the coin, and also
		// whenever the coin is higher than the player.
		if(conditionY())
            {
                gameObject.transform.parent = player.transform;
				// Once it is reparented, leaving the screen destroys the coin instead of merely
				// pausing it.
				needRecycleState = true;
            }
        }
    }
    void LateUpdate()
    {
		// activeState is false until OnBecameVisible runs, so a coin that has never been rendered
		// neither spins nor can be picked up.
		if (!activeState) {
			return;		
		}
        // Spins at 180 degrees per second. angleY keeps growing here, and only SetAngle wraps it.
        float timeScale = rotateSpeed * Time.deltaTime;
        angleY += timeScale;
        Quaternion tempQuaternionY = Quaternion.AngleAxis(angleY, Vector3.up);
        transform.localRotation = tempQuaternionY * baseRotate;
		
		if(!conditionY())
		{
			return;
		}
        if (state == DropItemState.Item_Sorb)
        {
            Vector3 tempDir = transform.localPosition;
            // The target lies in parent space; after reparenting, that is one unit above the
            // player's origin. Each frame moves the coin CHEST_COIN_SORB_SPEED times the frame
            // time along that direction.
            Vector3 targetDir = Vector3.up;
            Vector3 deltaVec3 = targetDir - tempDir;
            Vector3 moveDir = deltaVec3.normalized;
            Vector3 tempPos = transform.localPosition;
            tempPos += moveDir * Time.deltaTime * Common.CHEST_COIN_SORB_SPEED;
            transform.localPosition = tempPos;
        }

		if(player != null)
		{
			if (RoleRunLogic.m_pIns.BeInTitan == true)
			{
			   // In Titan mode a box test is used instead: the coin is picked when |dz| is below
			   // 0.7 and |dx| is below 0.8, with height ignored.
			   if (Mathf.Abs(player.transform.position.z - transform.position.z) < 0.7f)
				{
					if (Mathf.Abs(player.transform.position.x - transform.position.x) < 0.8f)
					{
						pick();
					}
				}
			}
			else
			{
				
				// Otherwise the pickup radius is measured from half a unit above the player's
				// origin: 2 while sorbing, 1 otherwise.
				float vector3 = state == DropItemState.Item_Sorb ? 2f : 1f;
				if (Vector3.Distance(player.transform.position + Vector3.up * 0.5f, transform.position) < vector3)
				{
					pick();
				}
			}
		}
    }
    void pick()
    {
		// When the player is dead, the sound and effect are skipped, but the coin is still
		// destroyed.
		if(!RoleControl.m_pIns.m_bDead)
		{
			SoundController.m_pIns.PlaySoundByName("Coins");
	        GameObject tempEffectObj =  EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_GET_COIN, gameObject.transform.position, Quaternion.identity, false);
			if(tempEffectObj != null)
				{
					// The effect follows the player one unit above its origin and is recycled
					// after 0.2 s.
					tempEffectObj.transform.parent = player.transform;
					tempEffectObj.transform.localPosition = new Vector3(0,1,0);
					EffectFactory.m_pInstance.RecycleEffectObj(tempEffectObj,0.2f);		
				 }		
		}
        Destroy(gameObject);
    }
    public void SetAngle(float _angle)
    {
        // The C# remainder keeps the sign, so 725 becomes 5 and -30 stays -30.
        angleY = _angle % 360;
    }
	
	bool conditionY(){
		return player.transform.position.y-gameObject.transform.position.y  <10;		
	}


	private bool activeState = false;
	private bool needRecycleState = false;

    void OnBecameInvisible()
    {
		activeState = false;
		if(needRecycleState){
			needRecycleState = false;
			Destroy(gameObject);
		}
    }
    void OnBecameVisible()
    {   
		activeState = true;
    }
}
