/*
 * Panel hook whose activate and unlock handlers pass a role type straight to GameRunningData.
 * Awake publishes the instance as m_pIns, and the other handlers do nothing.
 */
using UnityEngine;
using GameLogicNew;

public class HeroPanelLogic : MonoBehaviour {
	public int CurRoleType;
	public static HeroPanelLogic m_pIns=null;
	void Awake(){
		m_pIns=this;
	}
	
	public void Invoke_HeroSkillPanel(){
	}
	
	public void Invoke_HeroItemPanel(){
	}
	
	public void Invoke_ActiveHero(int _curRoleType){
		GameRunningData.m_pIns.ActiveHero(_curRoleType);
	}
	
	public void Invoke_UnlockHero(int _curRoleType){
		GameRunningData.m_pIns.UnlockHero(_curRoleType);
	}
		
	// Use this for initialization
	void Start ()
	{
		init();
	}
	
	void init(){
	}
}
