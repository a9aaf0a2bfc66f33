/*
 * A component on the start-scene prefab. On Awake it hands its plane animations and objects to
 * RoleControl. SetActive toggles all start-road pieces together. CreateStartCoins and Reset keep
 * at most one coin group under CoinRoot.
 */
using UnityEngine;

public class SceneStartObj : MonoBehaviour {

    public GameObject[] m_StartRoad = null;

    public GameObject m_StartRoadSceneObj = null;

    //private.
    private Vector3[] m_PosArray = null;
    private Quaternion[] m_RotationArr;

    [SerializeField]
    private Animation paperPlaneAnim;
    [SerializeField]
    private Animation paperStartAnim;
    [SerializeField]
    private GameObject planeParentObj;

    public GameObject CoinRoot;
    public GameObject CoinPrefab;
    public GameObject DoubleCoinPrefab;
    private GameObject curCoinObj;


    void Awake()
    {
        // Awake runs as soon as the prefab is instantiated, so RoleControl.m_pIns must already
        // exist at that point.
        RoleControl.m_pIns.PaperPlaneObj = paperStartAnim.gameObject;
        RoleControl.m_pIns.PaperPlaneAnim = paperPlaneAnim;
        RoleControl.m_pIns.PaperStartAnim = paperStartAnim;
        RoleControl.m_pIns.PlaneParentObj = planeParentObj;
    }

	// Use this for initialization
	void Start () {
        
	}

    public void SetActive(bool able)
    {
        // Every element of m_StartRoad, and m_StartRoadSceneObj, must be assigned, or this throws.
        for (int i = 0; i < m_StartRoad.Length; i++)
        {
            m_StartRoad[i].SetActive(able);
        }

        m_StartRoadSceneObj.SetActive(able);
    }

    public void CreateStartCoins(bool _isNPC = false)
    {
        if (curCoinObj != null)
        {
            // Destroy is deferred to the end of the frame, so the old group briefly coexists with
            // the new one.
            Destroy(curCoinObj);
        }
        // Passing true chooses DoubleCoinPrefab instead of CoinPrefab.
        curCoinObj = Instantiate(_isNPC? DoubleCoinPrefab : CoinPrefab, 
            Vector3.zero,   Quaternion.identity) as GameObject;

        curCoinObj.transform.parent = CoinRoot.transform;
        curCoinObj.transform.localPosition = Vector3.zero;
    }

    public void Reset()
    {
        if (curCoinObj != null)
        {
            // The field still holds the destroyed object afterward; Unity's null check treats it
            // as null once destruction completes.
            Destroy(curCoinObj);
        }
    }
}
