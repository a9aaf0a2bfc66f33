/*
 * Places and replays the HP gain and loss popups over a world position. Awake records the
 * singleton and takes both popup objects from MainPanelLogic, so MainPanelLogic.m_pIns must
 * already exist. Callers then set the position with SetWorldTrans and call ShowAdd or ShowReduce,
 * which use whatever position was set last.
 */
using UnityEngine;

public class HPTipManager : MonoBehaviour
{
    public static HPTipManager m_pIns = null;
    void Awake()
    {
        m_pIns = this;
        HPReduceObj = MainPanelLogic.m_pIns.HPReduceObj;
        HPAddObj = MainPanelLogic.m_pIns.HPAddObj;
    }
    // Use this for initialization
    void Start()
    {
        Reset();
    }
    public void Reset()
    {
        HPAddObj.SetActive(false);
        HPReduceObj.SetActive(false);
    }
    Vector3 WorldPos;
    GameObject HPReduceObj;
    GameObject HPAddObj;

    public void SetWorldTrans(Transform _trans)
    {
        WorldPos = _trans.position;
    }
    public void SetWorldTrans(Vector3 pos)
    {
        WorldPos = pos;
    }
    public void ShowAdd()
    {
        // The world point is projected to screen space through the main camera, and z is dropped.
        // The UI camera then maps it back into its own world space, so the popup lines up with the
        // object on screen.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(WorldPos);
        screenPos.z = 0;
        Vector3 localHpPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);

        HPAddObj.transform.position = localHpPos;

        // Turning the popup off and then on again re-enables it even if it is still showing, so a
        // repeated hit restarts its display.
        HPAddObj.SetActive(false);
        HPAddObj.SetActive(true);
        SoundController.m_pIns.PlaySoundByName("AddBlood");
    }
    public void ShowReduce()
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(WorldPos);
        screenPos.z = 0;
        Vector3 localHpPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);

        HPReduceObj.transform.position = localHpPos;

        HPReduceObj.SetActive(false);
        HPReduceObj.SetActive(true);
    }
}
