/*
 * Reads single-finger touch on Android and iPhone, or the left mouse button elsewhere, and turns
 * each press into one role command: a short press released in place is an attack, and a drag of at
 * least SLIDE_DETERMINATION pixels is a left, right, jump or down command chosen by its dominant
 * axis. Each Update first checks pause and the m_bStart gate, then either replays a command stored
 * by SetLastCommand or reads input. It then calls the per-frame updates of RoleControl,
 * DeathControl and ChestMonsterLogicManager. Attack combos rely on attackTimer, StartTimer and
 * RoleControl's IsContinueAttack and NeedAttack.
 */
using UnityEngine;
public class TouchScreenInput : MonoBehaviour
{
	/// <summary>
	/// Minimum distance in screen pixels between the press point and the current point before a
	/// drag counts as a swipe; shorter movement is read as a tap on release.
	/// </summary>
	public static float SLIDE_DETERMINATION = 20.0f;
	/// <summary>
	/// Seconds a press must be held before RoleControl.m_bHorizontalMove turns on; every release
	/// sets it true again.
	/// </summary>
	public static float HorizontalMoveTime = 0.1f;
	/// <summary>
	/// Combo window in seconds: once attackTimer passes it, the combo ends and IsContinueAttack is
	/// cleared.
	/// </summary>
	private static float ATTACKSTOPSPACE = 0.6f; 	// 攻击停顿间隔时间

    public Camera NGUI_Camera;
    public Camera PopPackage_Camera;
	public static TouchScreenInput m_pIns;
	/// <summary>
	/// Set once the current press has produced a command, so a press dispatches at most one swipe
	/// and a swiped press is not also read as a tap.
	/// </summary>
	public bool m_bTouchRespond;
	public Vector2 m_TouchStartPoint = Vector2.zero;
	public Vector2 m_LastTouchPoint = Vector2.zero;

	public ROLE_ACTION m_lastAction;
	public bool m_bUseLastAction = false;


	private bool m_bTouch = false;
	public bool m_bStart = false;

	private float m_fMoveTimer = 0.0f;

    private string itemBtnStr = "ItemButton";
    /// <summary>
    /// True when the last press began on a collider tagged ItemButton; such a press never produces
    /// a tap attack.
    /// </summary>
    public bool huojianTap = false;

	// 攻击延迟时间控制
	private float attackTimer = 0.0f;			// 攻击计时
	public bool StartTimer = false;				// 开始计时

    // Use this for initialization
    void Awake()
    {
		// Publishes this instance through the static m_pIns and turns off multi-touch so only the
		// first finger is read.
		m_pIns = this;
		Input.multiTouchEnabled = false;
    }

    // Update is called once per frame
    void Update()
    {
		// While any tutorial flag is set the pause check is skipped and input keeps running;
		// otherwise a pause drops the current press and returns.
		if (TutorialSwitchRoad.LeftTutorialFlag	|| TutorialSwitchRoad.RightTutorialFlag
			||TutorialJump.JumpTutorialFlag || TutorialAttack.AtkTutorialFlag)
		{
		}
		else
		{
			if (GameUIController.m_pIns.m_PauseGame == true)
			{
				m_bTouch = false;
				return;
			}
		}


		// With m_bStart false nothing below runs, including the per-frame updates of RoleControl,
		// DeathControl and ChestMonsterLogicManager.
		if (m_bStart == false)
			return;

		// A stored command replaces input reading for exactly one frame.
		if (m_bUseLastAction == true)
		{
			RoleControl.m_pIns.DispatchCommand(m_lastAction);
			m_bUseLastAction = false;
		}
		else
		{
			ProcessInput();
		}

		RoleControl.m_pIns.CallUpdate();
		DeathControl.m_pIns.CallUpdate();
        ChestMonsterLogicManager.m_pIns.CallUpdate();
    }

	//关闭输入
	public void Reset()
	{
		m_bStart = false;
	}

	private void ProcessInput()
	{
		// 攻击状态延迟
		if (StartTimer == true)
		{
			attackTimer += Time.deltaTime;
		}

		// 超过延迟时间之后将状态传入RoleControl命令降低人物攻击力度
		if (attackTimer>ATTACKSTOPSPACE)
		{
			StartTimer = false;
			attackTimer = 0.0f;
			RoleControl.m_pIns.IsContinueAttack = false;
		}


        // On a new press, raycast from the NGUI camera against layer 12; during a tutorial a
        // second raycast from PopPackage_Camera against layer 14 overrides that result.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = NGUI_Camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << 12);
            if (hit.collider == null)
            {
                huojianTap = false;
            }
            else
            {
                huojianTap = hit.collider.CompareTag(itemBtnStr);
            }
            if (Singleton<TutorialControl>.Instance.IsTutorialEnable)
            {
                ray = PopPackage_Camera.ScreenPointToRay(Input.mousePosition);
                Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << 14);
                if (hit.collider == null)
                {
                    huojianTap = false;
                }
                else
                {
                    huojianTap = hit.collider.CompareTag(itemBtnStr);
                }
            }
        }
		

		//Input
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// No touches means the finger was lifted. A press that never swiped and did not start
			// on an item button is a tap. It either starts an attack and the combo timer, or,
			// inside the combo window, restarts the timer and queues the next attack through
			// NeedAttack.
			if (Input.touches.Length == 0)
			{
				if (m_bTouch == true && m_bTouchRespond == false && huojianTap == false)
				{
					if (StartTimer == false)
					{
						RoleControl.m_pIns.DispatchCommand(ROLE_ACTION.ACTION_ATTACK);
						m_TouchStartPoint = Vector2.zero;
						m_bTouchRespond = true;
						StartTimer = true;
					}
					else
					{
						if (attackTimer <= ATTACKSTOPSPACE)
						{
							attackTimer = 0;
							RoleControl.m_pIns.NeedAttack = true;
						}
					}
                    RoleControl.m_pIns.IsContinueAttack = true; //正在连击
				}

				m_TouchStartPoint = Vector2.zero;
				m_bTouchRespond = false;
				m_bTouch = false;
				m_fMoveTimer = 0.0f;
				RoleControl.m_pIns.m_bHorizontalMove = true;
				return;
			}
		}
		else
		{
			// Desktop counterpart of the release branch, driven by the left mouse button; it runs
			// every frame the button is up, but attacks only once per press since m_bTouch is
			// cleared here.
			if (Input.GetMouseButton(0) == false)
			{
				if (m_bTouch == true && m_bTouchRespond == false && huojianTap == false)
				{
					if (StartTimer == false)
					{
						RoleControl.m_pIns.DispatchCommand(ROLE_ACTION.ACTION_ATTACK);
						m_TouchStartPoint = Vector2.zero;
						m_bTouchRespond = true;
						StartTimer = true;
					}
					else
					{
						if (attackTimer <= ATTACKSTOPSPACE)
						{
							attackTimer = 0;
							RoleControl.m_pIns.NeedAttack = true;
						}
					}
					RoleControl.m_pIns.IsContinueAttack = true; //正在连击
				}

				m_TouchStartPoint = Vector2.zero;
				m_bTouchRespond = false;
				m_bTouch = false;
				m_fMoveTimer = 0.0f;
				RoleControl.m_pIns.m_bHorizontalMove = true;
				return;
			}
		}

		// Example: with HorizontalMoveTime 0.1, a press held for 0.12 s enables horizontal
		// movement.
		m_fMoveTimer += Time.deltaTime;
		RoleControl.m_pIns.m_bHorizontalMove = (m_fMoveTimer > HorizontalMoveTime);

		if (m_bTouch == false)
		{
			// First held frame: record the point that later deltas are measured from.
			m_bTouch = true;

			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				m_TouchStartPoint = Input.touches[0].position;
			}
			else
			{
				m_TouchStartPoint = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			}

		}
		
		Vector2 touchDelta = Vector2.zero;
		
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			touchDelta = Input.touches[0].position - m_TouchStartPoint;
		}
		else
		{
			touchDelta = new Vector2(Input.mousePosition.x - m_TouchStartPoint.x, Input.mousePosition.y - m_TouchStartPoint.y);
		}

		
		// Example: a delta of (30, -10) has length about 31.6, at least 20, and |x| dominates, so
		// the role moves right; (5, -25) gives down. Equal |x| and |y| take the vertical branch.
		if (touchDelta.magnitude < SLIDE_DETERMINATION)
		{
			return;
		}
		else
		{
			if (m_bTouchRespond == true)
				return;
			
			m_bTouchRespond = true;
			
			if (Mathf.Abs(touchDelta.x) > Mathf.Abs(touchDelta.y))
			{
				if (touchDelta.x > 0)
				{
					RoleControl.m_pIns.DispatchCommand(ROLE_ACTION.ACTION_MOVE_RIGHT);
				}
				else
				{
					RoleControl.m_pIns.DispatchCommand(ROLE_ACTION.ACTION_MOVE_LEFT);
				}
			}
			else
			{
				if (touchDelta.y > 0)
				{
					RoleControl.m_pIns.DispatchCommand(ROLE_ACTION.ACTION_JUMP);
				}
				else
				{
					RoleControl.m_pIns.DispatchCommand(ROLE_ACTION.ACTION_DOWN);
				}
			}
		}
	}
	
	//需要切换道路/攻击/跳跃时再激活RoleControl
	public void SetLastCommand(ROLE_ACTION action)
	{
		// The action is dispatched on the next Update that passes the pause and m_bStart checks.
		m_bUseLastAction = true;
		m_lastAction = action;
	}
}
