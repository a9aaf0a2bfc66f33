/*
 * Adds music and sound volume to the base settings. Each volume is set through a public method,
 * and only a changed value fires its callback and is persisted as a string through LocalInfoLogic.
 */
using UnityEngine;

/// <summary>
/// 拥有音量调节功能的
/// </summary>
public class RichGameConfigBase : SimpleGameConfigBase
{
    #region public ctor
    /// <summary>
    /// The base defaults turn music and sound on, so constructing this persists both flags as 1.
    /// </summary>
    public RichGameConfigBase()
        : base()
    {

    }
    #endregion

    #region property
    /// <summary>
    /// 音乐音量发生改变后回调
    /// </summary>
    public System.Action<float> OnMusicVolumeChange = (_musicVolume) => { };
    /// <summary>
    /// 音效音量发生改变后回调
    /// </summary>
    public System.Action<float> OnSoundVolumeChange = (_soundVolume) => { };

    /// <summary>
    /// 音乐音量
    /// </summary>
    private float musicVolume;
    /// <summary>
    /// 音乐音量
    /// </summary>
    public float MusicVolume
    {
        get
        {
            return musicVolume;
        }
        private set
        {
            // Volumes start at 0, so SetMusicVolume(0f) on a fresh instance does nothing.
            // SetMusicVolume(0.5f) fires the callback with 0.5 and stores its string form;
            // repeating it changes nothing.
            if (musicVolume != value)
            {
                musicVolume = value;
                OnMusicVolumeChange(value);
                LocalInfoLogic.m_pIns.SetString("MusicVolume", value.ToString());
            }
        }
    }
    /// <summary>
    /// 音效音量
    /// </summary>
    private float soundVolume;
    /// <summary>
    /// 音效音量
    /// </summary>
    public float SoundVolume
    {
        get
        {
            return soundVolume;
        }
        // Same rule as MusicVolume, under the SoundVolume key.
        private set
        {
            if (soundVolume != value)
            {
                soundVolume = value;
                OnSoundVolumeChange(value);
                LocalInfoLogic.m_pIns.SetString("SoundVolume", value.ToString());
            }
        }
    }
    #endregion

    #region public
    public void SetSoundVolume(float _soundVolume)
    {
        SoundVolume = _soundVolume;
    }

    public void SetMusicVolume(float _musicVolume)
    {
        MusicVolume = _musicVolume;
    }
    #endregion
}
