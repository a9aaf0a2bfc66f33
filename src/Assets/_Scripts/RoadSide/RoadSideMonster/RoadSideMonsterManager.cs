/*
 * Lazily created singleton listing the road-side monsters currently flying off. Each monster adds
 * itself in beAttack and removes itself once it is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadSideMonsterManager {
	#region Monobehaviour
	private IList<RoadMonsterTypeBase> monsterLst = new List<RoadMonsterTypeBase>();
	#endregion
	
	private RoadSideMonsterManager() {
	}
	
	private static readonly object lockHelper = new object();
	private static RoadSideMonsterManager _pIns = null;
	public static RoadSideMonsterManager m_pIns{
		get{
			if(_pIns == null) {
				lock(lockHelper) {
					if(_pIns == null) {
						_pIns = new RoadSideMonsterManager();
					}
				}
			}
			return _pIns;
		}
		private set {
		}
	}
	
	public void Add(RoadMonsterTypeBase _monster) {
		monsterLst.Add(_monster);
	}
	
	public void Remove(RoadMonsterTypeBase _monster) {
		monsterLst.Remove(_monster);
	}
	
	public void Pause(bool _state) {
		// The flag is inverted, so Pause(true) disables each listed monster's animation and
		// Pause(false) enables it.
		_state = !_state;
		for (int i = 0; i < monsterLst.Count; i++) {
			monsterLst[i].gameObject.animation.enabled = _state;
		}
	}
	
	/// <summary>
	/// Animations are re-enabled before the list is cleared, so no monster is left paused.
	/// </summary>
	public void Reset() { 
		for (int i = 0; i < monsterLst.Count; i++) {
			monsterLst[i].gameObject.animation.enabled = true;
		}
		
		monsterLst.Clear();
	}
}
