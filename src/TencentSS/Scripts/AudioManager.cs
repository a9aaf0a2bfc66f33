/*
 * Stores the sound and music volumes that the controllers read when playback starts, passes each
 * change on to the matching controller, and pauses all audio through AudioListener.
 */
using UnityEngine;
/// <summary>
/// 音量与暂停的总控：音效音量给 SoundController 用，音乐音量给 MusicController 用
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager m_pIns { get { return Singleton<AudioManager>.Instance; } }

	public float m_SoundVolume = 1f;
	public float m_MusicVolume = 0.35f;

	public void UpdateSoundVolume(float _volume)
	{
		m_SoundVolume = _volume;
		SoundController.m_pIns.UpdateVolume(_volume);
	}

	public void UpdateMusicVolume(float _volume)
	{
		m_MusicVolume = _volume;
		MusicController.m_pIns.UpdateVolume(_volume);
	}

	public void SetPause(bool _pause)
	{
		AudioListener.pause = _pause;
	}
}
