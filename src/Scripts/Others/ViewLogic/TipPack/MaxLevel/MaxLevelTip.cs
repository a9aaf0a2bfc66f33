/*
 * Max-level tip showing one role picture and name with a replayed scale tween; closing notifies
 * PopPackageLogic and hides it.
 */
using UnityEngine;

public class MaxLevelTip : MonoBehaviour
{
    [SerializeField]
    public GameObject[] rolePicArrObj;
	[SerializeField]
    public UILabel roleNameTxt;
	[SerializeField]
	public TweenScale maxLevelTween;

	public void ShowMaxLevel(int _index, string _roleName)
	{
        for (int i = 0; i < rolePicArrObj.Length; ++i)
        {
            rolePicArrObj[i].SetActive(false);
        }
        // _index is 0-based into rolePicArrObj, and every picture is hidden first so only this one
        // shows.
        rolePicArrObj[_index].SetActive(true);
		roleNameTxt.SetText(_roleName);
		maxLevelTween.ResetToBeginning();
		maxLevelTween.PlayForward();
		gameObject.SetActive(true);
	}

	public void Invoke_CloseMaxLevel()
	{
		PopPackageLogic.m_pIns.Invoke_CloseMaxLevel();
        gameObject.SetActive(false);
	}
}
