/*
 * Runs the idle display of a hero model on the character, upgrade and rank panels, and on the
 * QinZi result screen. While one of those is showing, Update plays a random Joke pose with a hero
 * voice every 8 seconds. Every 3.5 seconds it also blinks and changes the mouth, and it crossfades
 * back to Idle when nothing is playing. Init sets the hero type that picks poses and voices.
 * SetQinZi, SetQinZiFail and ResetQinZi set or clear the win and lose display and the wing.
 */
using UnityEngine;
using RoleLogicNew = GameLogicNew.RoleLogicNew;

public class CharacterPanelRolePossAnim : MonoBehaviour {
	[HideInInspector]
	public DynamicAnimControl4Hero m_Animation;
	[HideInInspector]
	public ExpressionLogic ExpressionLogicObj;
	private static float POSS_CHANGE_TIME = 8f;
	private static readonly float EXPRESSION_CHANGE_TIME = 3.5f;
    private static readonly Vector3 characterPanelpos = new Vector3(0.14f, -1.02f, 0f);
	private static readonly string animName_Default = "Idle";
	private static readonly string animName_1 = "Joke1";
	private static readonly string animName_2 = "Joke2";
	private static readonly string animName_3 = "Joke3";
	private static readonly string animName_Appear = "Appear";

	private float animTimeCounter = 0f;
	private float expressionTimeCounter = 0f;
	private bool qinZiWinSound = false;
	private int winIndex=-1;
    private int curRoleType = GameLogicNew.RoleLogicNew.HeroType.BHSon;
    private GameObject wing;
    void Awake()
    {
        m_Animation = GetComponent<DynamicAnimControl4Hero>();
        ExpressionLogicObj = GetComponent<ExpressionLogic>();
        // Starts on Idle so the model is never posed without an animation before Update runs.
        m_Animation.Play(animName_Default);
        
    }

    void Start()
    {
        animTimeCounter = 0f;
        expressionTimeCounter = 0f;
    }
    void init()
    {
        // Puts the model at the fixed panel position with no rotation and restarts both timers.
        // AppearPoss calls it.
        transform.localPosition = characterPanelpos;
        transform.localRotation = Quaternion.identity;
        animTimeCounter = 0f;
        expressionTimeCounter = 0f;
        
    }
	void Update () {
        // The QinZi screen counts only after SetQinZi marks a win. A losing model keeps its Fail
        // pose.
        if (UILogic.m_pIns.CurPanelName==PANEL_NAME.CHARACTER_PANEL
            ||UILogic.m_pIns.CurPanelName == PANEL_NAME.UPGRADE_PANEL
            ||(QinZiResultPanelLogic.m_pIns.InQinZiShowModel&&qinZiWinSound)||UILogic.m_pIns.CurPanelName==PANEL_NAME.RANK_PANEL
            ||UILogic.m_pIns.CurPanelName == PANEL_NAME.RANKDETAIL_PANEL) 
        {
            animTimeCounter += Time.deltaTime;
            if(animTimeCounter>=POSS_CHANGE_TIME)
            {
                RandomChangePoss(m_Animation);
                animTimeCounter = 0f;
            }
            if (ExpressionLogicObj != null)
            {
                expressionTimeCounter += Time.deltaTime;
                if (expressionTimeCounter >= EXPRESSION_CHANGE_TIME)
                {
                    ExpressionLogicObj.Nictation();
                    ExpressionLogicObj.RandomChangeMouth(curRoleType);
                    expressionTimeCounter = 0f;
                }
            }
            // After a one-shot pose ends, this returns the model to Idle.
            if (!m_Animation.isPlaying)
            {
                m_Animation.CrossFade(animName_Default);
            }
        }
	}

    public void ResetQinZi()
    {
        qinZiWinSound = false;
        gameObject.transform.localEulerAngles=new Vector3(0,0,0);
    }
    public void SetQinZi(int _index)
    {
        qinZiWinSound = true;
        winIndex = _index;
        // The wing shows only when GameRunningData reports that role at its top level.
        SetWing(_index);
    }

	public void SetQinZiFail(int _index)
	{
		QinZiLoseAnim(m_Animation,_index);
        SetWing(_index);
	}
    private void SetWing(int _index)
    {
        if (GameRunningData.m_pIns.RoleLevelMax(_index))
        {
            ShowWing();
        }
        else
        {
            HideWing();
        }
    }
	public void RandomChangePoss(DynamicAnimControl4Hero _animation)  //登录界面的人物待机随机动作
	{
		// Outside QinZi and PK modes, the normal pose and voice play. Inside them, only a marked
		// winner poses.
		if (!QinZiLogic.m_pIns.IsInQinZiMode && !PKRunningLogic.m_pIns.BeInPKModel) {
            possAndSound(_animation);
		}
		else if(qinZiWinSound)
        {
            QinZiPlayWinSound(_animation);
		}
	}

    private void possAndSound(DynamicAnimControl4Hero _animation)
    {
        if (_animation == null)
        {
            return;
        }
        if (curRoleType == RoleLogicNew.HeroType.BHMother)
        {
            if (Singleton<SuitManager>.Instance.PreviewSuitIndex(curRoleType) == 4 ||
                    Singleton<SuitManager>.Instance.PreviewSuitIndex(curRoleType) == 3)
            {

                // Random.Range with ints excludes its upper bound. So (3,5) yields Joke3 or Joke4
                // and (1,3) yields Joke1 or Joke2. The mother in suit 3 or 4, and the son in suit
                // 4, use the second pair.
                string animIndex = Random.Range(3, 5).ToString();
                string animName = "Joke" + animIndex;
                _animation.CrossFade(animName);
            }
            else
            {
                string animIndex = Random.Range(1, 3).ToString();
                string animName = "Joke" + animIndex;
                _animation.CrossFade(animName);
            }
        }
        else if (curRoleType == RoleLogicNew.HeroType.BHSon)
        {
            if (Singleton<SuitManager>.Instance.PreviewSuitIndex(curRoleType) == 4)
            {

                string animIndex = Random.Range(3, 5).ToString();
                string animName = "Joke" + animIndex;
                _animation.CrossFade(animName);
            }
            else
            {

                string animIndex = Random.Range(1, 3).ToString();
                string animName = "Joke" + animIndex;
                _animation.CrossFade(animName);
            }
        }
        else
        {
            string animIndex = Random.Range(1, 3).ToString();
            string animName = "Joke" + animIndex;
            _animation.CrossFade(animName);

        }
        // During the tutorial on the upgrade panel, the pose plays silently.
        if (Singleton<TutorialControl>.Instance.IsTutorialEnable&&UILogic.m_pIns.CurPanelName==PANEL_NAME.UPGRADE_PANEL)
		{
			return;
		}
		// The voice number is drawn apart from the pose, so Stand1 or Stand2 may go with any Joke.
		string randomNum = Random.Range (1, 3).ToString ();
		string soundName = "Stand" + randomNum;
		CharacterPanelLogic.m_pIns.PlayNowHeroSound(curRoleType,soundName);
    }

	private void QinZiLoseAnim(DynamicAnimControl4Hero _animation, int _index){
		if (_animation == null)
		{
			return;
		}
        // Players 1, 4 and 8 are laid flat, 90 degrees about X, and raised 0.38 before Fail.
        // ResetQinZi clears only the rotation, and init restores the position.
        if(_index==1||_index==4||_index==8)
        {
            gameObject.transform.localEulerAngles = new Vector3(90, 0, 0);
            gameObject.transform.localPosition += new Vector3(0, 0.38f, 0);
        }
		    _animation.Play("Fail");
	}

    private void QinZiPlayWinSound(DynamicAnimControl4Hero _animation)
    {
        if (_animation == null)
        {
            return;
        }
        string animIndex = Random.Range(1, 3).ToString();
        string animName = "Joke" + animIndex;
        _animation.CrossFade(animName);
        // Here the voice matches the pose: Joke2 plays with Stand2.
        RoleRunLogic.m_pIns.PlaySpecifyHeroSound(winIndex, "Stand" + animIndex);
    }

	public void AppearPoss(){
		// The characteristic voice is skipped during the tutorial, but the reposition still
		// happens.
		if(!Singleton<TutorialControl>.Instance.IsTutorialEnable)
        {
            CharacterPanelLogic.m_pIns.PlayNowHeroSound(curRoleType, "Characteristic");
        }
		init ();
	}

    void OnEnable()
    {
        transform.localRotation=Quaternion.identity;
        RoleModel.m_pIns.Reset(transform);
    }

	void OnDisable()
	{
		transform.localRotation=Quaternion.identity;
	}
    public void Init(int _roleType)
    {
        curRoleType =  _roleType;
    }

    public GameObject Wing
    {
        get
        {
            // Fetched once from the Hero on the same object and cached.
            if (null == wing)
            {
                wing = GetComponent<Hero>().Wing;
            }
            return wing;
        }
    }
    public void ShowWing()
    {
        Wing.SetActive(true);
    }
    public void HideWing()
    {
        // HideWing does nothing when no wing is found.
        if (Wing != null)
        {
            Wing.SetActive(false);
        }
    }
}
