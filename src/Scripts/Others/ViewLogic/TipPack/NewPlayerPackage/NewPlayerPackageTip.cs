/*
 * New-player package tip: it shows the coin count with a replayed tween and a sound, and claiming
 * runs two upgrade tutorial steps before hiding it.
 */
using UnityEngine;

public class NewPlayerPackageTip : MonoBehaviour
{
	[SerializeField]
    private UILabel coinUnmTxt;
	
	public TweenScale NewPlayerTween;
	public void ShowNewPlayerPackage(int _coins)
    {
		coinUnmTxt.SetText(_coins);
        gameObject.SetActive(true);
		NewPlayerTween.ResetToBeginning();
        NewPlayerTween.PlayForward();
        SoundController.m_pIns.PlaySoundByName("LevelUp");
	}
	
	public void Invoke_GetNewPlayerPackage()
	{
		// Both tutorial steps are called in order when the package is claimed, before the tip
		// hides.
		Singleton<UpgradeTutorial>.Instance.CharacterUpgradeStep1Tutorial();
		Singleton<UpgradeTutorial>.Instance.CharacterUpgradeStep2Tutorial();

		gameObject.SetActive(false);
		SoundController.m_pIns.PlaySoundByName("LevelUp");
	}
}
