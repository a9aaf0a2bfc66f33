/*
 * Plays the assigned clip through SoundController each time the object is enabled, if a clip is
 * set.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour 
{
    public AudioClip AudioClip;
    
	void OnEnable()
	{
        if (AudioClip != null)
        {
            //play sound            
            SoundController.m_pIns.PlaySound(AudioClip);
        }
	}
}
