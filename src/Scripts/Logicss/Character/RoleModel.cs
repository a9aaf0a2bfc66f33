/*
 * A singleton that lazily instantiates the hero prefabs ROLE1 to ROLE8 under its own transform and
 * lets the player spin one model with a drag. Update acts only while ActiveState is true and after
 * Reset has supplied a transform. It reads the first touch on iPhone and Android, and the left
 * mouse button elsewhere. Rotation is measured from where the drag began against the rotation at
 * that moment, so it does not build up frame by frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoleModel : MonoBehaviour {

    public static RoleModel m_pIns = null;
    void Awake()
    {
        m_pIns = this;
        // Only the first touch is read, so multi-touch is switched off.
        Input.multiTouchEnabled = false;
    }

    public Vector2 m_TouchStartPoint = Vector2.zero;
    private bool m_bTouch = false;
    private Quaternion oriRotation = Quaternion.identity;
    public bool ActiveState = false;
    public GameObject LevelUpEffectRoot;
    public GameObject Effect;
    public GameObject UpgradeEffect;

    private IList<CharacterPanelRolePossAnim> heroPosAnimLst = null;
    private List<GameObject> heroModelLst = null;
    /// <summary>
    /// Both getters trigger init, and init fills both lists at once. Whichever list is read first
    /// creates the models, and this happens only once.
    /// </summary>
    public IList<CharacterPanelRolePossAnim> HeroPosAnimLst {
        get {
            if (heroPosAnimLst == null)
                init();
            return heroPosAnimLst; 
        }
    }
    public List<GameObject> HeroModelLst {
        get {
            if (heroModelLst == null)
                init();
            return heroModelLst;
        }
    }

    private void init() {
        heroModelLst = new List<GameObject>();
        heroPosAnimLst = new List<CharacterPanelRolePossAnim>();
        // The number of scales sets the model count. Entry i scales the prefab ROLE(i+1), so the
        // first gives ROLE1 at 3.9.
        IList<float> _scales = new List<float>{3.9f, 3.4f, 3.5f, 3.6f, 4f, 3.5f, 3.4f, 3.2f };
        for (int i = 0; i < _scales.Count; i++) {
            GameObject _copyHero = (GameObject)Instantiate(Resources.Load("Prefabs/Hero/ROLE" + (i + 1), typeof(GameObject)));
            _copyHero.name = "ROLE" + (i + 1);
            _copyHero.transform.parent = this.transform;
            _copyHero.transform.localScale = Vector3.one * _scales[i];
            // A fresh position animation is added to each copy. Models start inactive until a
            // panel shows them.
            CharacterPanelRolePossAnim _posAnim = _copyHero.AddComponent<CharacterPanelRolePossAnim>();
            _copyHero.SetActive(false);
            heroModelLst.Add(_copyHero);
            heroPosAnimLst.Add(_posAnim);
        }
    }

    public void ShowSpecialEffect()
    {
        LevelUpEffectRoot.SetActive(true);
        GameObject _effect = EffectFactory.m_pInstance.CreateEffect(EFFECT_TYPE.EFFECT_LEVELUP3, false);
        _effect.transform.parent = LevelUpEffectRoot.transform;
        _effect.transform.localPosition = new Vector3(-1f, 1f, 1f);
        // The level-up effect is destroyed after one second.
        Destroy(_effect, 1f);
        SoundController.m_pIns.PlaySoundByName("LevelUp");
    }

    private void Update()
    {
        if (!ActiveState)
        {
            // Clearing the drag flag while inactive makes the next active frame begin a new drag.
            m_bTouch = false;
            return;
        }

        if (!transCache) return;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            ProcessInput4Mobile();
        }
        else
        {
            ProcessInput4PC();
        }
    }

    private void ProcessInput4Mobile()
    {
        if (Input.touches.Length == 0)
        {
            m_bTouch = false;
            return;
        }

        // On the first frame of a drag, the start point and the current rotation are recorded as
        // the reference.
        if (!m_bTouch)
        {
            m_bTouch = true;
            m_TouchStartPoint = Input.touches[0].position;
            oriRotation = transCache.localRotation;
        }

        Vector2 _delta = new Vector2(Input.touches[0].position.x - m_TouchStartPoint.x, Input.touches[0].position.y - m_TouchStartPoint.y);
        if (_delta != Vector2.zero)
        {
            // The delta is negated and rotateLogic uses half of its x. For example, a 100-pixel
            // drag to the right turns the model to the start angle minus 50 degrees. Vertical
            // movement is ignored.
            rotateLogic(_delta * -1);
        }
    }

    private void ProcessInput4PC()
    {
        if (!Input.GetMouseButton(0))
        {
            m_bTouch = false;
            return;
        }

        if (!m_bTouch)
        {
            m_bTouch = true;
            m_TouchStartPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            oriRotation = transCache.localRotation;
        }

        Vector2 _delta = new Vector2(Input.mousePosition.x - m_TouchStartPoint.x, Input.mousePosition.y - m_TouchStartPoint.y);
        if (_delta != Vector2.zero)
        {
            rotateLogic(_delta * -1);
        }
    }

    private Transform transCache = null;
    private void rotateLogic(Vector2 deltaVec)
    {
        // With t = 1, Lerp returns the target, so the rotation is set directly each frame.
        transCache.localRotation = Quaternion.Lerp(transCache.localRotation, Quaternion.Euler(new Vector3(0, deltaVec.x / 2 + oriRotation.eulerAngles.y, 0)), 1.0f);
    }

    /// <summary>
    /// Sets the transform to rotate and resets it to identity. Until this is called, Update returns
    /// early.
    /// </summary>
    public void Reset(Transform _trans) {
        transCache = _trans;
        transCache.localRotation = Quaternion.identity;
    }

    public void SetUpgradeEff(bool _show){
        UpgradeEffect.SetActive(_show);
    }
}
