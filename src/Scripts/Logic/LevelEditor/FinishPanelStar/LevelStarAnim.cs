/*
 * Hides itself, plays the box animation, then calls the finish panel's GetLevelStar with 1.
 */
using UnityEngine;

public class LevelStarAnim : MonoBehaviour
{
	public Animation BoxAnim;

	public void HideThis()
	{
		gameObject.SetActive(false);
		BoxAnim.Play();
		LevelFinishPanel.m_pIns.GetLevelStar(1);
	}
}
