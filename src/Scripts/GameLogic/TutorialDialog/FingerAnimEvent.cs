/*
 * Plays the "hand" sound when an animation event named _event_fingerhit_start fires.
 */
using UnityEngine;

public class FingerAnimEvent : MonoBehaviour {

    public void _event_fingerhit_start()
    {
        SoundController.m_pIns.PlaySoundByName("hand");
    }
}
