/*
 * Plays an intro animation with a sound for each of two characters. When the intro clip's length
 * has elapsed, Invoke switches to the matching idle clip ending in "1".
 */
using UnityEngine;

public class IniAnimLogic : MonoBehaviour
{
	public Animation TigerAnim;
	public Animation TomatoesAnim;
	
	public void Invoke_Tiger()
	{
		TigerAnim.Play("InitTigerAnim");
		SoundController.m_pIns.PlaySoundByName("Tiger");
		Invoke("tigerPlayIdle",TigerAnim["InitTigerAnim"].length);
	}
	
	void tigerPlayIdle()
	{
		TigerAnim.Play("InitTigerAnim1");
	}
	
	public void Invoke_Tomatoes()
	{
		TomatoesAnim.Play("InitTomatoesAnim");
		SoundController.m_pIns.PlaySoundByName("Suger");
		Invoke("tomatoesPlayIdle",TomatoesAnim["InitTomatoesAnim"].length);
	}
	void tomatoesPlayIdle()
	{
		TomatoesAnim.Play("InitTomatoesAnim1");
	}
}
