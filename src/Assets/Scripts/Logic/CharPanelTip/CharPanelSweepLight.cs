/*
 * Plays a repeating sweep: Start hides every light, then after WaitTime seconds the lights are
 * shown one at a time, each replacing the last, every ChangePicTime seconds.
 */
using UnityEngine;

public class CharPanelSweepLight : MonoBehaviour {

	public float ChangePicTime = 0.1f;

	public float WaitTime = 1f;

	public GameObject[] SweepLight;

	private bool isStart = false;

	private float m_Timer = 0f;

	private float m_HoldOnTimer = 0f;

	private int picNumber = 0;
	// Use this for initialization
	void Start () {

		for (int i = 0; i < SweepLight.Length; i++) {
						SweepLight [i].SetActive (false);
				}
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (isStart) {
			m_Timer+=Time.deltaTime;
				if (m_Timer >= ChangePicTime) {
					m_Timer = 0f;
						allSetFalse ();
					// After the last light, one more tick hides everything and returns to waiting.
					// With 5 lights and the defaults, a sweep lasts about 0.6 s and is followed by
					// a 1 s pause.
					if(picNumber >= SweepLight.Length)
					{
							isStart = false;
							picNumber = 0;

					}
					else{
							SweepLight [picNumber].SetActive (true);
							picNumber ++;
							}
					}

				}
		if (!isStart) {
				m_HoldOnTimer+=Time.deltaTime;
				if (m_HoldOnTimer >= WaitTime) {
					m_HoldOnTimer = 0f;
					isStart = true;
				}
		}
	
	}

	void allSetFalse()
	{
		for (int i = 0; i < SweepLight.Length; i++) {
			SweepLight [i].SetActive (false);
		}
	}
}
