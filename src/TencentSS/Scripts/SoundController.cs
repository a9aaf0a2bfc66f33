/*
 * Plays sound effects loaded from Resources by name. Each clip is cached, and each clip name keeps
 * one AudioSource on this object, so replaying a sound restarts its source instead of overlapping.
 * The volume is read from AudioManager at each play and pushed to all sources when it changes.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 音效播放：按名字从 Resources/Sound 取音效，每个名字一个音源
/// </summary>
public class SoundController : MonoBehaviour
{
	public static SoundController m_pIns { get { return Singleton<SoundController>.Instance; } }

	private Dictionary<string, AudioClip> clipMap = new Dictionary<string, AudioClip>();
	private Dictionary<string, AudioSource> sourceMap = new Dictionary<string, AudioSource>();

	public AudioClip GetSoundClipByName(string _name)
	{
		AudioClip _clip;
		if (!clipMap.TryGetValue(_name, out _clip))
		{
			_clip = Resources.Load<AudioClip>("Sound/" + _name);
			// Misses are cached too, so a missing name is looked up once and then stays null.
			clipMap[_name] = _clip;
		}
		return _clip;
	}

	public void PlaySoundByName(string _name)
	{
		PlaySound(GetSoundClipByName(_name));
	}

	public void PlaySound(AudioClip _clip)
	{
		if (_clip == null)
		{
			return;
		}
		AudioSource _source;
		if (!sourceMap.TryGetValue(_clip.name, out _source))
		{
			_source = gameObject.AddComponent<AudioSource>();
			_source.playOnAwake = false;
			sourceMap.Add(_clip.name, _source);
		}
		_source.clip = _clip;
		_source.volume = AudioManager.m_pIns.m_SoundVolume;
		_source.Play();
	}

	public void StopSound(string _name)
	{
		AudioSource _source;
		// A name that was never played has no source, so stopping it does nothing.
		if (sourceMap.TryGetValue(_name, out _source))
		{
			_source.Stop();
		}
	}

	public void StopSound(AudioClip _clip)
	{
		StopSound(_clip.name);
	}

	public void UpdateVolume(float _volume)
	{
		foreach (AudioSource _source in sourceMap.Values)
		{
			_source.volume = _volume;
		}
	}
}
