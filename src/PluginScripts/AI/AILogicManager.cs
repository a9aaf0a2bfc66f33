/*
 * A lazily created singleton that builds a monster's AI behaviour by type. Unlisted types fall
 * back to AI_STAND, and every new behaviour is marked to start acting.
 */
using UnityEngine;

public class AILogicManager
{
	private AILogicManager() { }

	static readonly object lockHelper = new object();
	static  AILogicManager _pIns = null;
	public static AILogicManager m_pIns
	{
		get
		{
			// Double-checked lock: the outer test skips locking once the instance exists, and the
			// inner test stops two threads that both saw null from creating two instances.
			if (_pIns == null)
			{
				lock (lockHelper)
				{
					if (_pIns == null)
					{
						_pIns = new AILogicManager();
					}
				}
			}
			return _pIns;
		}
		private set{ }
	}

	
	public AIBase CreateAIBehaviour(GameObject _monster, MonsterAIType _aiType)
	{
		AIBase AI;
		switch(_aiType)
		{
		case MonsterAIType.STAND:
		{
			AI = new AI_STAND (_monster);
			break;
		}
		case MonsterAIType.WALK:
		{
			AI = new AI_WALK (_monster);
			break;
		}
		case MonsterAIType.CORSSROAD:
		{
			AI = new AI_CORSSROAD (_monster);
			break;
		}
		case MonsterAIType.WALKBACK:
		{
			AI = new AI_WALKBACK (_monster);
			break;
		}
		default:
		{
			AI = new AI_STAND(_monster);
			break;
		}

		}
		AI.StartAction = true;
		return AI;
	}

}
