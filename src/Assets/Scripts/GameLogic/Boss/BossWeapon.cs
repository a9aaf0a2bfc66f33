/*
 * Moves and resolves a projectile the boss throws at the runner. PlayThrowAnim starts a two-leg
 * arc through a raised middle point, recomputed each frame relative to the role's z. After
 * landing, the weapon travels along z while spinning around CenterPoint, and the drop-tip marker
 * bound by BindDropTipAnimObj fades out. It ends when its lifetime runs out, when it leaves the
 * screen, when BeHit shoots it down, or when it comes within ExplodeRadius of the role, which also
 * hurts the role unless it is dashing or invincible.
 */
using UnityEngine;

public class BossWeapon : MonoBehaviour
{
    public bool MoveFlag = false;
    public float DeltaSpeed = 8.0f;
    public float AngleRate = 150.0f;

    public int HurtValue = 8;
    public int HPValue = 100;

    public float ExplodeRadius = 3.0f;

    public EFFECT_TYPE BombExplodeEffect = EFFECT_TYPE.EFFECT_BOMB_EXPLODE;
    public EFFECT_TYPE BombBeHitEffect = EFFECT_TYPE.EFFECT_BOMB_BEHIT;

    public float LifeTime = 3.5f;
    /// <summary>
    /// Seconds alive; it only advances on unpaused frames.
    /// </summary>
    private float lifeTimer = 0;

    public GameObject CenterPoint = null;
    /// <summary>
    /// Road hits so far; each one weakens the next bounce.
    /// </summary>
    private int collisionTimes = 0;
    public AudioClip BombExplodeClip = null;

    /// <summary>
    /// The start z measured from the role at throw time. Together with sumDeltaZ, the z travelled
    /// along the arc, it keeps OriPos moving with the role.
    /// </summary>
    private float oriDeltaZ = 0.0f;
    private bool startMove = false;
    float sumDeltaZ = 0.0f;
    
    private GameObject dropTipAnimObj = null;
    /// <summary>
    /// Set once the throw lands; Update then keeps fading the drop-tip marker.
    /// </summary>
    private bool startHide = false;
    private Transform trans;
    private Color Col;

    /// <summary>
    /// Destroys the weapon and its marker once lifeTimer reaches LifeTime.
    /// </summary>
    void lifeManage()
    {
        if (lifeTimer < LifeTime)
        {
            lifeTimer += Time.deltaTime;
        }
        else
        {
            Destroy(this.gameObject);
            
            if (dropTipAnimObj != null)
        	{
        		Destroy(dropTipAnimObj);
        	}
        }
    }

    void explode()
    {
        GameObject explodeEffect = EffectFactory.m_pInstance.CreateEffect(BombExplodeEffect, transform.position, Quaternion.identity, false);
        explodeEffect.transform.position = transform.position;
        Destroy(explodeEffect, 1.0f);

        SoundController.m_pIns.PlaySound(BombExplodeClip);

        Destroy(this.gameObject);
        
        if (dropTipAnimObj != null)
    	{
    		Destroy(dropTipAnimObj);
    	}
    	
    	hideTipAnim();
    }

    public void Init()
    {
        MoveFlag = true;
    }

    public void BeHit(int _hitValue = 0)
    {
        // Only HP below zero explodes, so a hit leaving exactly 0 survives. Contact with the role
        // subtracts int.MaxValue: from the default 100 that gives -2147483547, which takes the
        // explode branch.
        HPValue -= _hitValue;

        if (HPValue < 0)
        {
            GameObject bombExplode = EffectFactory.m_pInstance.CreateEffect(BombExplodeEffect, transform.position, Quaternion.identity, false);
            // The explosion effect is parented to the role at local (0, 0.5, 3), so it moves with
            // the role rather than staying where the weapon was.
            bombExplode.transform.parent = RoleControl.m_pIns.transform;
            bombExplode.transform.localPosition = new Vector3(0.0f, 0.5f, 3.0f);
            Destroy(bombExplode, 1.0f);
            SwitchRoleTextureLogic.m_pIns.SwitchTexture();
            SoundController.m_pIns.PlaySound(BombExplodeClip);
            Destroy(this.gameObject);
        }
        else
        {
            GameObject bombBeHit = EffectFactory.m_pInstance.CreateEffect(BombBeHitEffect, transform.position + new Vector3(0.0f, 0.0f, -0.5f), Quaternion.identity, false);
            Destroy(bombBeHit, 1.0f);
        }
    }

    void Update()
    {
        if (GameUIController.m_pIns.m_PauseGame)
            return;

        lifeManage();
        throwAnimUpdate();

        // This is set every frame, so the movement block below runs on every unpaused frame,
        // including during the throw.
        MoveFlag = true;

        // movement
        if (MoveFlag)
        {
            // The road speed is the slower of the two run speeds, scaled by SpeedManager, less
            // DeltaSpeed. Speeds 10 and 12 with a multiplier of 1.5 give 15 - 8 = 7. While dashing
            // it is 80% of the role's speed instead.
            float roadSpeed = DeathControl.m_pIns.m_runSpeed > RoleControl.m_pIns.m_runSpeed
                                            ? RoleControl.m_pIns.m_runSpeed : DeathControl.m_pIns.m_runSpeed;
            
            roadSpeed *= SpeedManager.m_pIns.speed;
            roadSpeed = RoleControl.m_pIns.m_bDash 
                      ? RoleControl.m_pIns.getRoleSpeed() * 0.8f : roadSpeed - DeltaSpeed;
            
            move(roadSpeed, AngleRate);
        }

        checkRoleDis();
        
        if (startHide)
    	{
    		hideTipAnim();
    	}
    }
    
    /// <summary>
    /// Being within ExplodeRadius destroys the weapon through BeHit, and the hurt is applied
    /// afterwards in the same call.
    /// </summary>
    void checkRoleDis()
    {
    	float dis = Vector3.Distance(transform.position, RoleControl.m_pIns.transform.position);
    	if (dis < ExplodeRadius)
    	{
    		BeHit(int.MaxValue);
    		if (! RoleControl.m_pIns.m_bDash && ! RoleRunLogic.m_pIns.BeInvincible)
                RoleControl.m_pIns.PlayHurtAnimWithoutSoundAnim(HurtValue);
    	}
    }

    /// <summary>
    /// Advances along z at _rate and orbits CenterPoint about Vector3.left at _angleRate degrees
    /// per second.
    /// </summary>
    void move(float _rate, float _angleRate)
    {
        transform.position += new Vector3(0.0f, 0.0f, _rate * Time.deltaTime);
        transform.RotateAround(CenterPoint.transform.position, Vector3.left, _angleRate * Time.deltaTime);
    }

    void OnCollisionEnter(Collision _collisionInfo)
    {
        if (_collisionInfo.collider.CompareTag("Road"))
        {
            int force = computeForce(collisionTimes++);
            if (force > 0)
            {
                rigidbody.AddForce(new Vector3(0.0f, 1.0f, -0.1f) * force);
            }
            
            if (dropTipAnimObj != null)
        	{
        		Destroy(dropTipAnimObj);
        	}
        }
        else if (_collisionInfo.collider.CompareTag(CommonStr.Instance.DeathStr))
        {
            // Death objects and other boss weapons are excluded from further collisions with this
            // one.
            Physics.IgnoreCollision(_collisionInfo.collider, collider);
        }
        else if (_collisionInfo.collider.CompareTag(CommonStr.Instance.BossWeaponStr))
        {
            Physics.IgnoreCollision(_collisionInfo.collider, collider);
        }
    }

    /// <summary>
    /// Bounce force falls by 300000 per road hit: 1000000, 700000, 400000, 100000, then 0. Only the
    /// first four hits push the weapon up.
    /// </summary>
    int computeForce(int _collisionTimes)
    {
        int force = 1000000 - _collisionTimes * 300000;
        return (force > 0 ? force : 0);
    }
    
    /// <summary>
    /// OriPos must be set before oriDeltaZ, which is read from it.
    /// </summary>
    public void PlayThrowAnim(Vector3 _oriPos, Vector3 _destPos)
    {
        DestPos = _destPos;
        OriPos = _oriPos;
        startMove = true;
        oriDeltaZ = OriPos.z - RoleControl.m_pIns.transform.position.z;
        
        sumDeltaZ = 0.0f;
    }
    
    public Vector3 OriPos
    {
    	get;
    	private set;
    }
    
    public Vector3 DestPos
    {
    	get;
    	private set;
    }
    
    /// <summary>
    /// The destination is pinned ZDis ahead of the role, and a target higher than 1.2 is lifted to
    /// 4.5. The ratio is the share of z distance still to go. While it is at least 0.444, the
    /// weapon heads for the middle point at three times that leg per second. After that it heads
    /// for the destination at five times that leg per second. Once the ratio drops below zero, it
    /// snaps to DestPos and starts normal movement.
    /// </summary>
    private void throwAnimUpdate()
    {
        if (! startMove)
            return;

        DestPos = DestPos.SetZ(RoleControl.m_pIns.transform.position.z + BossAttackInfoManager.ZDis);
        OriPos = OriPos.SetZ(RoleControl.m_pIns.transform.position.z + oriDeltaZ + sumDeltaZ);

        float heitght = 1.2f;
        if(DestPos.y > heitght)
        {
            DestPos = DestPos.SetY(4.5f);
        }

        float rate = 0.44444445f;
        Vector3 middlePos = new Vector3(OriPos.x + (DestPos.x - OriPos.x) * rate,
                                        OriPos.y + heitght,
                                        OriPos.z + (DestPos.z - OriPos.z) * rate);
        
        if ((DestPos.z - transform.position.z) / (DestPos.z - OriPos.z) >= rate)
        {
        	Vector3 delta =  (middlePos - OriPos) * Time.deltaTime * 3.0f;
        	transform.position += delta;
        	
        	sumDeltaZ += delta.z;
        }
        else if ((DestPos.z - transform.position.z) / (DestPos.z - OriPos.z) >= 0.0f)
        {
        	Vector3 delta =  (DestPos - middlePos) * Time.deltaTime * 5.0f;
        	transform.position += delta;
        	
	        sumDeltaZ += delta.z;
        }
        else
        {
        	transform.position = DestPos;
            startMove = false;
        	Init();
        	destroyAnimObj();
        }
    }
    
    public void BindDropTipAnimObj(GameObject _animObj)
    {
    	dropTipAnimObj = _animObj;
    }
    
    /// <summary>
    /// Reads the starting fade colour from the marker's first grandchild renderer. If the material
    /// has no _Color, Col keeps its previous value.
    /// </summary>
    private void destroyAnimObj()
    {
    	if (dropTipAnimObj != null)
    	{
            trans = dropTipAnimObj.transform.GetChild(0).GetChild(0);
            if (trans.renderer.material.HasProperty("_Color"))
            {
                Col = trans.renderer.material.GetColor("_Color");
            }
    		
    		startHide = true;
    		
    		hideTipAnim();
    	}
    }
    
    /// <summary>
    /// Each call lowers alpha by 5 per second and grows the marker by (7, 9.8, 7) per second. At 60
    /// fps a full alpha of 1 lasts about 12 frames. Once alpha is smaller than one step, the marker
    /// is destroyed and fading stops.
    /// </summary>
    private void hideTipAnim()
    {
    	float deltaAlpha = Time.deltaTime * 5.0f;
		if (Col.a >= deltaAlpha)
		{
			Col.a -= deltaAlpha;
			if (trans.renderer.material.HasProperty("_Color"))
    			trans.renderer.material.SetColor("_Color", Col);
    		dropTipAnimObj.transform.localScale += new Vector3(1.0f, 1.4f, 1.0f) * 7.0f * Time.deltaTime;
    	}
		else
		{
			startHide = false;
			Destroy(dropTipAnimObj);
		}
    }

    void OnBecameInvisible()
    {
        // Setting the timer to LifeTime makes lifeManage destroy the weapon on its next unpaused
        // update.
        lifeTimer = LifeTime;
        
        if (dropTipAnimObj != null)
    	{
    		Destroy(dropTipAnimObj);
    	}
    }
}
