/*
 * Fills one result panel: win or lose roots, the goal text for PKRunningLogic's current ThemeID
 * taken from PKLogic, and the role name. It picks one of two layouts depending on _oneDeathLose.
 */
using UnityEngine;

public class ContrastItem : MonoBehaviour
{
    public UILabel Name;
    public UILabel GoalDesc;
    public UILabel GoalName;
    public UISprite[] GoalIcon;
    public UILabel GoalResult;

    public GameObject WinRoot;
    public GameObject LoseRoot;

    public GameObject Model;



    public GameObject LoseAnimRoot;
    public Animation WinAnim;

    public GameObject LessTimeObj;
    public GameObject OneDeathObj;
    public GameObject[] DeathHid;

    public void Init(bool _winState, int _result, int _roleType, bool _showLessTime, bool _oneDeathLose = false)
    {
        WinRoot.SetActive(_winState);
        LoseRoot.SetActive(!_winState);
        LoseAnimRoot.SetActive(!_winState);

        if (_winState)
        {
            WinAnim.Play();
        }
        GoalDesc.SetText(PKLogic.m_pIns.GetThemeInfo(PKRunningLogic.m_pIns.ThemeID).Desc);
        GoalName.SetText(PKLogic.m_pIns.GetThemeInfo(PKRunningLogic.m_pIns.ThemeID).Name);

        OneDeathObj.SetActive(_oneDeathLose);

        // With _oneDeathLose, the win root is enlarged and moved up, and the goal icons and result
        // are left unset. Otherwise the normal layout also shows the theme's goal icon and the
        // numeric result.
        if (_oneDeathLose)
        {
            LoseRoot.transform.localPosition = new Vector3(0, -55.3f, 0);
            WinRoot.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            WinRoot.transform.localPosition = new Vector3(0, 54f, 0);
        }
        else
        {
            LoseRoot.transform.localPosition = new Vector3(0, -101f, 0);
            WinRoot.transform.localScale = new Vector3(1, 1, 1);
            WinRoot.transform.localPosition = new Vector3(0, 3f, 0);

            for (int i = 0; i < GoalIcon.Length; i++)
            {
                GoalIcon[i].spriteName = IconTool.GetGoalIconName(PKRunningLogic.m_pIns.ThemeID);
            }
            GoalResult.SetText(_result.ToString());
        }

        // DeathHid objects are shown only in the normal layout.
        for (int i = 0; i < DeathHid.Length; ++i)
        {
            DeathHid[i].SetActive(!_oneDeathLose);
        }
        Name.SetText(RolePropertyManager.m_pIns.GetRoleName(_roleType));


        LessTimeObj.SetActive(_showLessTime);

        // This runs last, so with _showLessTime the fixed label and the "Icon_Distance" sprite
        // replace the theme goal name and icons set above.
        if (_showLessTime)
        {
            GoalName.SetText("距离");
            for (int i = 0; i < GoalIcon.Length; i++)
            {
                GoalIcon[i].spriteName = "Icon_Distance";
            }
        }
    }
}
