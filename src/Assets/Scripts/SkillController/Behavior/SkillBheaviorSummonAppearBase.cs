/*
 * Spawns the summoned objects for a SkillBehaviorSummon in timed batches. Trigger resets the
 * counters; Update adds Time.deltaTime and calls CreateSummon whenever _timing reaches
 * _nextCreateTiming, so the first batch comes on the first Update. CreateSummon makes a batch of
 * one or three objects with movement disabled and parents them to the boss. Subclasses place them
 * and call SummonAppearEnd, which releases each one into the scene and ends the skill after the
 * last batch.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBheaviorSummonAppearBase
{
	protected SkillBehaviorSummon _behavior;
	protected List<GameObject> _obj;
	protected List<ObstacleMove> _obstacleMove;
	protected int _curCount;
	protected float _nextCreateTiming;
	protected float _timing;
	protected bool _end;
	protected List<float> _posX;

	public SkillBheaviorSummonAppearBase()
	{
	}

	public virtual void Trigger(SkillBehaviorSummon behavior)
	{
		_behavior = behavior;

		_curCount = 0;
		_timing = 0;
		_nextCreateTiming = _timing;
	
		_end = false;
	}


	public virtual void Update()
	{
		_timing += Time.deltaTime;
		if (_timing >= _nextCreateTiming)
		{
			CreateSummon();
		}
	}

	public virtual void End()
	{
		if(_end)
		{
			return;
		}

		_behavior.End();
		_end = true;
	}

	public virtual void CreateSummon()
	{
		// Stops after SummonCount batches; subclasses repeat this check before touching _obj.
		if (_curCount >= _behavior.SummonParam.SummonCount)
		{
			return;
		}

		int rowCount = 1;
		if(_behavior.SummonParam.AllRow)
		{
			rowCount = 3;
		}
		else
		{
			rowCount = 1;
		}

		// "a|b" picks a random X between a and b for each row, e.g. "-2|2"; any other text must be
		// one number.
		string[] strPosX = _behavior.SummonParam.PosX.Split('|');
		_posX = new List<float>();
		// _posX and _obj are rebuilt per batch, so they hold only the latest batch.
		_obj = new List<GameObject>();
		for(int num = 0; num < rowCount; ++num)
		{
			if (strPosX != null && strPosX.Length >= 2)
			{
				_posX.Add(Random.Range(float.Parse(strPosX[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(strPosX[1], System.Globalization.CultureInfo.InvariantCulture)));
			}
			else
			{
				_posX.Add(float.Parse(_behavior.SummonParam.PosX, System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		for(int num = 0; num < rowCount; ++num)
		{
			if(_behavior.SummonParam.AllRow)
			{
				// AllRow overrides X by row index: 0 gives -2, 1 gives 0, 2 gives 2.
				_posX[num] = (num * 2 - 2);
			}
			if (_behavior.SummonParam.SummonType == SummonType.SummonObstacle)
			{
				_obj.Add(SceneBuilder.m_pIns.CreateObstacle(
					SceneBuilder.m_pIns.root,
					_behavior.SummonParam.ObstacleType,
					new Vector3(0,-1000,0),
					new Vector3(-99, -99, -99),
					new Vector3(-99, -99, -99),
					AnimType.Anim1));
			}
			else if (_behavior.SummonParam.SummonType == SummonType.SummonCoin)
			{
				GameObject mycoin = PrefabInterface.m_pIns.getCoinPrefab(CoinListLevel.COIN_ONE);
				_obj.Add(SceneBuilder.m_pIns.CreateReallyObject(
					mycoin,
					SceneBuilder.m_pIns.root.transform,
					new Vector3(0,-1000,0),
					Vector3.zero,
					new Vector3(-99, -99, -99)));
			}
			else if (_behavior.SummonParam.SummonType == SummonType.SummonStudyItem)
			{
				GameObject myStudyItem = PrefabInterface.m_pIns.GetStudyItem(SceneBuilder.GetStudyItemIndex(_behavior.SummonParam.StudyItemType));
				_obj.Add(SceneBuilder.m_pIns.CreateReallyObject(
					myStudyItem,
					SceneBuilder.m_pIns.root.transform,
					new Vector3(0,-1000,0),
					Vector3.zero,
					new Vector3(-99, -99, -99)));
			}
			else if (_behavior.SummonParam.SummonType == SummonType.SummonItem)
			{
				GameObject myItem = PrefabInterface.m_pIns.GetItem(_behavior.SummonParam.SceneItemType);
				_obj.Add(SceneBuilder.m_pIns.CreateReallyObject(
					myItem,
					SceneBuilder.m_pIns.root.transform,
					new Vector3(0,-1000,0),
					Vector3.zero,
					new Vector3(-99, -99, -99)));
			}
			
			// Rebuilt per object, so the loop only touches the current object's ObstacleMove; it
			// stays disabled until SummonAppearEnd, and Speed -1 keeps DefaultMoveRate.
			_obstacleMove = new List<ObstacleMove>();
			
			_obstacleMove.Add(_obj[num].GetComponent<ObstacleMove>());
			
			for (int i=0; i<_obstacleMove.Count; i++) {
				if (_obstacleMove[i] != null) {
					_obstacleMove[i].enabled = false;
					_obstacleMove[i].InitDefault();
					if(_behavior.SummonParam.Speed == -1)
					{
						_obstacleMove[i].MoveRate = _obstacleMove[i].DefaultMoveRate;
					}
					else
					{
						_obstacleMove[i].MoveRate = _behavior.SummonParam.Speed;
                        
					}
				}
			}

			// Parented to the boss, so it moves with it until SummonAppearEnd reparents it.
			_obj[num].transform.parent = _behavior.SkillCtrl.Character.transform;
		}
		_curCount += 1;
		// E.g. interval 0.5 after a batch at 0.02 puts the next batch at 0.52.
		_nextCreateTiming = _timing + _behavior.SummonParam.SummonInterval;
	}
	
	public virtual void SummonAppearEnd(GameObject obj)
	{
		obj.transform.parent = SceneBuilder.m_pIns.root.transform;
		
		ObstacleMove move = obj.GetComponent<ObstacleMove>();
		if (move != null) {
			move.enabled = true;
		}
		
		GameObject fx = PoolManager.Instance.BorrowResource("Prefabs/Fx/ObstacleAppear", true);
		fx.GetComponent<FxBase>().Init(obj.transform, "Prefabs/Fx/ObstacleAppear");
		fx.transform.localPosition = Vector3.zero;
		fx.transform.localScale = Vector3.one;
		
		// _curCount is raised before subclasses call this, so each object of the last batch
		// reaches End, and the _end guard lets only the first through.
		if (_curCount >= _behavior.SummonParam.SummonCount)
		{
			End();
		}
	}
}
