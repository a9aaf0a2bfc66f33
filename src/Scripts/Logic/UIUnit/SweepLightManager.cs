/*
 * Plays SweepLight frames one at a time, then waits WaitTime and repeats. With 3 frames and a
 * ChangePicTime of 0.1, frames appear at 0.1, 0.2 and 0.3 seconds and all are hidden at 0.4,
 * before the wait begins.
 */
using UnityEngine;

public class SweepLightManager : MonoBehaviour {
	public GameObject[] SweepLight;
	private bool isStart;
	private float m_Timer;
	public float ChangePicTime = 0.1f;
	private float m_HoldOnTimer;
	public float WaitTime = 1;
	private int picNumber;
	void Start ()
	{
		for (int i = 0; i < this.SweepLight.Length; i++) 
		{
			this.SweepLight[i].SetActive (false);		
		}	
	}

	void Update () {
		if (isStart)
		{
			m_Timer += Time.deltaTime;
			if (m_Timer >= ChangePicTime) 
			{
				m_Timer = 0;
				allSetFalse ();
				// The extra tick after the last frame only hides everything and returns to
				// waiting.
				if (picNumber >= this.SweepLight.Length) 
				{
					isStart = false;
					picNumber = 0;
				}
				else 
				{
					this.SweepLight [picNumber].SetActive (true);
					picNumber++;
				}
			}	
		}
		if (!isStart) 
		{
			m_HoldOnTimer += Time.deltaTime;
			if (m_HoldOnTimer >= WaitTime) 
			{
				m_HoldOnTimer = 0;
				isStart = true;
			}
		}
	
	}

	void  allSetFalse ()
	{
		for (int i = 0; i < this.SweepLight.Length; i++) 
		{
			this.SweepLight[i].SetActive (false);		
		}	
	}
}
