/*
 * Still obstacle that holds two BaoZhen pieces, one under leftRoot and one under rightRoot, taken
 * from BaoZhenManager and handed back to it. On enable it fills both slots from GetFirst2BaoZhen
 * and subscribes to the help collider; on disable it recycles both and unsubscribes. Each piece
 * gets a per-type position and scale from a side-specific table. RndNextLeftBaozhen and
 * RndNextRightBaozhen swap one side for a random piece, and a hit spawns a crash effect and hides
 * the root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleQiaoqiaoban : ObstacleStill
{
    /// <summary>
    /// Local placement for one BaoZhen type: Pos becomes localPosition and Scale becomes localScale
    /// under a side root.
    /// </summary>
    struct BaoZhenInfo
    {
        public Vector3 Pos;
        public Vector3 Scale;
        public BaoZhenInfo(Vector3 _pos, Vector3 _scale)
        {
            Pos = _pos;
            Scale = _scale;
        }
    }

    [SerializeField]
    Transform leftRoot;
    [SerializeField]
    Transform rightRoot;

    /// <summary>
    /// Pieces currently shown on each side; null when the slot is empty.
    /// </summary>
    BaoZhen leftBaoZhen;
    BaoZhen rightaoZhen;

    IDictionary<BaoZhenType, BaoZhenInfo> _baozhenLeftInfoMap;
    /// <summary>
    /// Built on first access and reused afterwards; a BZType that is not one of these four keys
    /// makes the indexer in setRoot throw KeyNotFoundException.
    /// </summary>
    IDictionary<BaoZhenType, BaoZhenInfo> baozhenLeftInfoMap
    {
        get
        {
            if (_baozhenLeftInfoMap == null)
            {
                _baozhenLeftInfoMap = new Dictionary<BaoZhenType, BaoZhenInfo>()
            {
                #region
                { 
                    BaoZhenType.BaiduBear, new BaoZhenInfo(
                        _pos: new Vector3(-0.15f, 0f, 0f),
                        _scale: new Vector3(5.045f, 5.045f, 5.473f) 
                    )
                },

                { 
                    BaoZhenType.Candy, new BaoZhenInfo(
                        _pos: new Vector3(-0.1f, 0f, 0f),
                        _scale: new Vector3(5.556f, 5.425f, 5.702f)
                    )
                },

                { 
                    BaoZhenType.HelloKitty, new BaoZhenInfo(
                        _pos: new Vector3(-0.2f, 0f, 0f),
                        _scale: new Vector3(5.045f, 5.045f, 5.473f) 
                    )
                },

                { 
                    BaoZhenType.Panda, new BaoZhenInfo(
                        _pos: new Vector3(-0.2f, 0f, 0f),
                        _scale: new Vector3(5.556f, 5.425f, 5.702f) 
                    )
                } ,
	            #endregion	
            };
            }
            return _baozhenLeftInfoMap;
        }
    }

    IDictionary<BaoZhenType, BaoZhenInfo> _baozhenRightInfoMap;
    /// <summary>
    /// Right-side counterpart of the left table: its pieces sit at positive x offsets and are
    /// scaled larger than the left pieces of the same type.
    /// </summary>
    IDictionary<BaoZhenType, BaoZhenInfo> baozhenRightInfoMap
    {
        get
        {
            if (_baozhenRightInfoMap == null)
            {
                _baozhenRightInfoMap = new Dictionary<BaoZhenType, BaoZhenInfo>()
                {
                    #region
                    { 
                    BaoZhenType.BaiduBear, new BaoZhenInfo(
                        _pos: new Vector3(0.4f, 0f, 0f),
                        _scale: new Vector3(7.264f, 7.254f, 7.679f)
                        ) 
                    },

                    { 
                    BaoZhenType.Candy, new BaoZhenInfo(
                        _pos: new Vector3(0.3f, 0f, 0f),
                        _scale: new Vector3(8f, 7.8f, 8f)
                        ) 
                    },

                    { 
                    BaoZhenType.HelloKitty, new BaoZhenInfo(
                        _pos: new Vector3(0.5f, 0f, 0f),
                        _scale: new Vector3(7.264f, 7.254f, 7.679f)
                        ) 
                    },

                    { 
                    BaoZhenType.Panda, new BaoZhenInfo(
                        _pos: new Vector3(0.5f, 0f, 0f),
                        _scale: new Vector3(8f, 7.8f, 8f)
                        ) 
                    }, 
                    #endregion
                };
            }
            return _baozhenRightInfoMap;
        }
    }

    public RoadHelpCollider HelpCollider;

    /// <summary>
    /// Caches this obstacle's tag so each piece placed later can be given the same tag.
    /// </summary>
    void Awake()
    {
        cacheTag = this.tag;
    }

    string cacheTag = string.Empty;
    /// <summary>
    /// Key fills the left slot and Value fills the right; the two roots use yaw 90 and -90, so the
    /// pieces face opposite ways.
    /// </summary>
    void setRoot(KeyValuePair<BaoZhen, BaoZhen> _kv)
    {
        setRoot(leftRoot, ref leftBaoZhen,
            _baozhen: _kv.Key,
            _rot: new Vector3(-90, 90, 0),
            _baozhenInfo: baozhenLeftInfoMap[_kv.Key.BZType]
        );

        setRoot(rightRoot, ref rightaoZhen,
            _baozhen: _kv.Value,
            _rot: new Vector3(-90, -90, 0),
            _baozhenInfo: baozhenRightInfoMap[_kv.Value.BZType]
        );

    }

    /// <summary>
    /// Claims the new piece (tag, Root, Obstacle) before recycling the slot's old occupant. It then
    /// stores the new piece and reparents it under _trans with the table position, the given
    /// rotation and the table scale before activating it.
    /// </summary>
    void setRoot(Transform _trans, ref BaoZhen _oriBaoZhen, BaoZhen _baozhen, Vector3 _rot, BaoZhenInfo _baozhenInfo, bool _hideRoot = true)
    {
        _baozhen.gameObject.tag = cacheTag;
        _baozhen.Root = ThisRoot.transform;
        _baozhen.Obstacle = this;
        recycleBaoZhen(ref _oriBaoZhen, _hideRoot);
        _oriBaoZhen = _baozhen;
        _baozhen.transform.parent = _trans;
        _baozhen.transform.localPosition = _baozhenInfo.Pos;
        _baozhen.transform.localRotation = Quaternion.Euler(_rot);
        _baozhen.transform.localScale = _baozhenInfo.Scale;
        _baozhen.gameObject.SetActive(true);
    }

    /// <summary>
    /// A piece goes back to BaoZhenManager only while it still has an Obstacle set, and _hideRoot
    /// is passed through. The slot is cleared either way, so an empty slot simply stays null.
    /// </summary>
    void recycleBaoZhen(ref BaoZhen _oriBaoZhen, bool _hideRoot = true)
    {
        if (_oriBaoZhen != null && _oriBaoZhen.Obstacle != null)
        {
            BaoZhenManager.m_pIns.CacheRecycle(_oriBaoZhen, _hideRoot);
        }
        _oriBaoZhen = null;
    }

    void recycleBaoZhenAll()
    {
        recycleBaoZhen(ref leftBaoZhen);
        recycleBaoZhen(ref rightaoZhen);
    }

    /// <summary>
    /// Rand plays "Anim1" or "Anim2", because Random.Range(1, 3) over ints excludes 3; any other
    /// value plays the clip named by the enum value's ToString.
    /// </summary>
    void msg_setAnimType(AnimType _type)
    {
        if (_type == AnimType.Rand)
        {
            ThisRoot.animation.Play("Anim" + Random.Range(1, 3));
        }
        else
        {
            ThisRoot.animation.Play(_type.ToString());
        }
    }

    /// <summary>
    /// Replaces the left piece with a random one, passing _hideRoot false when the old piece is
    /// recycled.
    /// </summary>
    public void RndNextLeftBaozhen()
    {
        BaoZhen roundBaoZhen = BaoZhenManager.m_pIns.Random1BaoZhen();
        setRoot(leftRoot, ref leftBaoZhen,
            _baozhen: roundBaoZhen,
            _rot: new Vector3(-90, 90, 0),
            _baozhenInfo: baozhenLeftInfoMap[roundBaoZhen.BZType],
            _hideRoot: false
        );
    }

    public void RndNextRightBaozhen()
    {
        BaoZhen roundBaoZhen = BaoZhenManager.m_pIns.Random1BaoZhen();
        setRoot(rightRoot, ref rightaoZhen,
            _baozhen: roundBaoZhen,
            _rot: new Vector3(-90, -90, 0),
            _baozhenInfo: baozhenRightInfoMap[roundBaoZhen.BZType],
            _hideRoot: false
        );
    }
    #region timer

    void OnEnable()
    {
        setRoot(BaoZhenManager.m_pIns.GetFirst2BaoZhen());

        // OnDisable undoes this subscription, so each enable/disable cycle leaves at most one
        // handler attached.
        HelpCollider.OnHitEvent += onHitChangeHandler;
        HelpCollider.Reset();
    }

    void OnDisable()
    {
        recycleBaoZhenAll();

        HelpCollider.OnHitEvent -= onHitChangeHandler;
    }

    /// <summary>
    /// Only a true hit acts: the crash effect is placed 0.4 units above the root and detached, then
    /// the root is deactivated.
    /// </summary>
    void onHitChangeHandler(bool _bHit)
    {
        if (_bHit)
        {
            GameObject posParticle = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_CRASHOBSTACLE, false);

            posParticle.transform.parent = ThisRoot.transform;
            posParticle.transform.localPosition = new Vector3(0, 0.4f, 0);
            posParticle.transform.parent = null;

            ThisRoot.SetActive(false);
        }
    }

    #endregion
}
