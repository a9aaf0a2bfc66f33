/*
 * Loops one background clip, loaded from Resources by index, on the required AudioSource at the
 * stored music volume.
 */
using UnityEngine;
/// <summary>
/// 背景音乐：按序号播放 Resources/Music/Music_序号，0 为主界面的原始音乐
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour
{
	public static MusicController m_pIns { get { return Singleton<MusicController>.Instance; } }

	public void PlayMusicByIndex(int _index)
	{
		AudioSource _source = GetComponent<AudioSource>();
		// An index with no clip loads null.
		_source.clip = Resources.Load<AudioClip>("Music/Music_" + _index);
		_source.loop = true;
		_source.volume = AudioManager.m_pIns.m_MusicVolume;
		_source.Play();
	}

	public void PlayOriginalMusic()
	{
		PlayMusicByIndex(0);
	}

	public void UpdateVolume(float _volume)
	{
		GetComponent<AudioSource>().volume = _volume;
	}
}
