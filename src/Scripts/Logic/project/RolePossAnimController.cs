/*
 * Controls an animated model and its pose clips. Awake registers the singleton and plays Idle.
 * init, run at Start and by ResetModelPosition, turns the model back on, puts it at local (0.36,
 * −2, 10) and clears the counters and the shown flag. ShowBigHead and HideBigHead slide the model
 * up or down its local y at 2.5 m/s per call, setting or clearing m_bigheadShow at the end of the
 * slide. RandomChangePoss cross-fades to a randomly chosen Joke clip.
 */
using UnityEngine;

public class RolePossAnimController : MonoBehaviour 
{
    public static RolePossAnimController m_pIns;

    static readonly float POSS_CHANGE_TIME = 3;
    static readonly float SHOW_BIGHEAD_TIME = 2;
    static readonly float HIDE_BIGHEAD_TIME = 10;
    static readonly float EXPRESSION_CHANGE_TIME = 3.5f;
    static readonly float SHOWSPEED = 2.5f; //单位：m/s
    
    static readonly float PosX = 0.36f;
    static readonly float PosY = -2;
    static readonly float PosZ = 10;

    static readonly string animName_Default = "Idle";
    static readonly string animName_1 = "Joke1";
    static readonly string animName_2 = "Joke2";
    static readonly string animName_3 = "Joke3";
    

    public Animation m_Animation;
    private float m_TimeCounter;
	private float m_ShowTimeCounter;
    private bool m_bigheadShow;
    private float m_ExpressionTimeCounter;

	
    void Awake()
    {
        m_pIns = this;

        if (m_Animation != null)
        {
            m_Animation.Play(animName_Default);
        }
    }
	// Use this for initialization
	void Start () 
	{
        init();
	}

    private void init()
    {
        // With no Animation assigned, init changes nothing.
        if (m_Animation == null)
        {
            return;
        }

        m_Animation.gameObject.SetActive(true);
        m_Animation.transform.localPosition = new Vector3(PosX, PosY, PosZ);
        m_TimeCounter = 0;
        m_ShowTimeCounter = 0;
        m_ExpressionTimeCounter = 0;
        m_bigheadShow = false;
    }

    public void ResetModelPosition()
    {
        init();
    }

    public void HidModel()
    {
        // Only the model's GameObject is turned off; ResetModelPosition turns it back on.
        m_Animation.gameObject.SetActive(false);        
    }

	private void RandomChangePoss(Animation _animation)
    {
        if (_animation == null)
        {
            return;
        }

        // Integer Random.Range leaves out the maximum, so the index runs from 0 to clip count − 2.
        // With 4 clips that gives 0–2, one of the three Joke clips; higher indices play nothing.
        int maxRandom = _animation.GetClipCount() - 1;
        int index = Random.Range(0, maxRandom);
        switch (index)
        {
            case 0:
                _animation.CrossFade(animName_1);                
                break;
            case 1:
                _animation.CrossFade(animName_2);
                break;
            case 2:
                _animation.CrossFade(animName_3);                
                break;
            default:
                break;
        }        
    }
    
    /// <summary>
    /// 显示大头
    /// </summary>
    private void ShowBigHead()
    {
        float y = m_Animation.transform.localPosition.y;
        y += SHOWSPEED * Time.deltaTime;
        m_Animation.transform.localPosition = new Vector3(PosX, y, PosZ);
        // The model counts as shown once y reaches 0.03. Starting from −2 at 2.5 m/s, that takes
        // about 0.8 s of calls.
        if (y >= 0.03f)
        {
            m_bigheadShow = true;
        }
    }

    /// <summary>
    /// 隐藏大头
    /// </summary>
    private void HideBigHead()
    {
        float y = m_Animation.transform.localPosition.y;
        y -= SHOWSPEED * Time.deltaTime;
        m_Animation.transform.localPosition = new Vector3(PosX, y, PosZ);
        // The model counts as hidden once it is back at −2 or lower, which also resets the show
        // timer.
        if (y <= PosY)
        {
            m_bigheadShow = false;
            m_ShowTimeCounter = 0;
        }
    }
}
