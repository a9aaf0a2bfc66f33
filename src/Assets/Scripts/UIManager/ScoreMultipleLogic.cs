/*
 * Keeps the run's score multiplier in CurStatistics. Kills add progress toward the next level,
 * levels rise and drop by one, and scores are scaled by the current level's factor. The label and
 * bar only change through the two Update methods.
 */
using UnityEngine;

public class ScoreMultipleLogic : MonoBehaviour
{
	public static ScoreMultipleLogic m_pIns = null;

	/// <summary>
	/// 每一级倍数需要击杀的怪物数
	/// </summary>
	public static readonly int[] MonsterNeedEachLevel = new int[] { 5, 10, 15, 20, 25 };
	/// <summary>
	/// 每一级的分数倍数
	/// </summary>
	public static readonly float[] MultipleOfLevel = new float[] { 1, 2, 3, 4, 5, 6 };

	public UISprite MultipleProBar;
	public UILabel MultipleTxt;

	void Awake()
	{
		m_pIns = this;
	}

	private CurStatistics curInfo
	{
		get { return (CurStatistics)RoleRunLogic.m_pIns.CurStatisticsInfo; }
	}

	private int level
	{
		// A Multiple of 1 to 6 maps to index 0 to 5; values outside that range are clamped.
		get { return Mathf.Clamp(curInfo.Multiple, 1, MultipleOfLevel.Length) - 1; }
	}

	public void StartGameUpdateMultileNumber(int _scoreRatingTimes)
	{
		// Rating times 2 starts the run at x3; the label shows this unclamped value.
		curInfo.SetMultiple(1 + _scoreRatingTimes);
		curInfo.SetProgress(0);
		UpdateMultileNumber(curInfo.Multiple);
		UpdateMultipleProBar(0);
	}

	public void AddMultiple()
	{
		if (level >= MonsterNeedEachLevel.Length)
			return;
		// At level 0, five kills are needed, each adding MAX_PROGRESS / 5.
		curInfo.ComputeProgress(CurStatistics.MAX_PROGRESS / MonsterNeedEachLevel[level]);
	}

	public void AddMultipleNum()
	{
		if (level + 1 >= MultipleOfLevel.Length)
			return;
		curInfo.ComputeMultiple(1);
		curInfo.TProgress = 0;
		curInfo.SetProgress(0);
	}

	public void ReduceMultiple()
	{
		if (curInfo.Multiple > 1)
		{
			curInfo.ComputeMultiple(-1);
		}
		curInfo.TProgress = 0;
		curInfo.SetProgress(0);
	}

	public void ResetMultiply()
	{
		curInfo.SetMultiple(1);
		curInfo.TProgress = 0;
		curInfo.SetProgress(0);
	}

	public int ScoreMultiplyMultiple(int _baseScore)
	{
		// A base of 100 at multiple 3 scores 300; the cast truncates any fraction.
		return (int)(_baseScore * MultipleOfLevel[level]);
	}

	public void UpdateMultipleProBar(float _ratio)
	{
		MultipleProBar.SetValue(_ratio);
	}

	public void UpdateMultileNumber(int _multiple)
	{
		MultipleTxt.SetText("x" + _multiple);
	}
}
