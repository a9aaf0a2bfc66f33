/*
 * Plays the opening camera animation. When its length has passed, it hands control to the upgrade
 * tutorial, with startLevelStoryOrGame as the continuation.
 */
using UnityEngine;
/// <summary>
/// 开局镜头动画：播完后交给教程（UpgradeTutorial.CameraAnimTutorial），或直接真正开始游戏
/// </summary>
public class MainCameraAnimController : MonoBehaviour
{
	public static MainCameraAnimController m_pIns { get { return Singleton<MainCameraAnimController>.Instance; } }

	public void PlayAnim(string _animName)
	{
		float _length = 0f;
		// If the clip is missing, the length stays 0 and onAnimEnd is still scheduled, so the flow
		// continues without an animation.
		if (animation != null && animation[_animName] != null)
		{
			animation.Play(_animName);
			_length = animation[_animName].length;
		}
		Invoke("onAnimEnd", _length);
	}

	private void onAnimEnd()
	{
		Singleton<UpgradeTutorial>.Instance.CameraAnimTutorial(startLevelStoryOrGame);
	}

	/// <summary>
	/// 关卡有剧情时先播剧情（剧情结束后由LevelStoryBase真正开始游戏）
	/// </summary>
	private void startLevelStoryOrGame()
	{
		int _levelId = Singleton<LevelRoadConfigManager>.Instance.CurLevelId;
		// A story runs only in level mode, when one exists for index _levelId - 1 and level
		// _levelId is not marked played. The game stays paused until StartGameTruly resumes it.
		if (Singleton<LevelTargetManager>.Instance.IsInLevelModel && Singleton<LevelStoryManager>.Instance.ContainStory(_levelId - 1)
			&& !Singleton<LevelStoryManager>.Instance.IsLevelPlayed(_levelId))
		{
			GameUIController.m_pIns.PauseGame(true);
			Singleton<LevelStoryManager>.Instance.GetCurLeveStory(_levelId).StoryDialogLogic();
		}
		else
		{
			RealyStartGame();
		}
	}

	public void RealyStartGame()
	{
		CameraFocus.GameStartTruly = true;
		GameUIController.m_pIns.RealStartGame();
	}

	/// <summary>
	/// 剧情教程对话结束后开始游戏
	/// </summary>
	public void StartGameTruly()
	{
		// Undoes the pause that was set before the story dialog.
		GameUIController.m_pIns.PauseGame(false);
		RealyStartGame();
	}
}
