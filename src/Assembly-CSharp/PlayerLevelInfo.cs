/*
 * Tracks stars toward unlocking a reward box, with three saved counters. SumStar counts every star
 * earned, CurStar counts toward UnlockNeedStarNum, and StarBoxNum counts boxes accepted. CurStar
 * is capped at the threshold, and reaching it sets StarState. AcceptOnce then adds a box and
 * restarts the count. Listeners get the "cur/need" text on each CurStar set and the new state on
 * each StarState set.
 */
using Io;
using System;

public class PlayerLevelInfo
{
	private Int sumStar;

	private Int starBoxNum;

	private Int curStar;

	private bool starState;

	public event Action<string> OnStarCountChangeEvent;

	public event Action<bool> OnStarStateChangeEvent;

	public PlayerLevelInfo(int _unlockNeedStarNum)
	{
		StarState = false;
		UnlockNeedStarNum = _unlockNeedStarNum;
		sumStar = LocalInfoLogic.m_pIns.GetInt("SumStar", 0);
		starBoxNum = LocalInfoLogic.m_pIns.GetInt("StarBoxNum", 0);
		CurStar = LocalInfoLogic.m_pIns.GetInt("CurStar", 0);
	}

	public Int SumStar
	{
		get
		{
			return sumStar;
		}
		private set
		{
			sumStar = value;
			LocalInfoLogic.m_pIns.SetInt("SumStar", sumStar);
		}
	}

	public Int StarBoxNum
	{
		get
		{
			return starBoxNum;
		}
		private set
		{
			starBoxNum = value;
			LocalInfoLogic.m_pIns.SetInt("StarBoxNum", starBoxNum);
		}
	}

	public Int CurStar
	{
		get
		{
			return curStar;
		}
		// For example, with a threshold of 10, adding 4 to 8 stores 10 and sets StarState to true.
		// The count event fires on every set, including the load in the constructor.
		private set
		{
			curStar = value;
			if (curStar >= UnlockNeedStarNum)
			{
				curStar = UnlockNeedStarNum;
				StarState = true;
			}
			if (this.OnStarCountChangeEvent != null)
			{
				this.OnStarCountChangeEvent(GetStr());
			}
			LocalInfoLogic.m_pIns.SetInt("CurStar", curStar);
		}
	}

	public Int UnlockNeedStarNum { get; private set; }

	public bool StarState
	{
		get
		{
			return starState;
		}
		private set
		{
			starState = value;
			if (this.OnStarStateChangeEvent != null)
			{
				this.OnStarStateChangeEvent(value);
			}
		}
	}

	public void AcceptOnce()
	{
		StarBoxNum++;
		CurStar = 0;
		StarState = false;
	}

	public void GetStar(int _starNum)
	{
		SumStar += _starNum;
		CurStar += _starNum;
	}

	public void ClearStar(int _starCount = 0)
	{
		SumStar = _starCount;
		CurStar = _starCount;
	}

	public string GetStr()
	{
		return CurStar + "/" + UnlockNeedStarNum;
	}
}
