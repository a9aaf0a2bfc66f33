/*
 * Holds the music, sound and tutorial switches. Each is changed only through its public Set
 * method, which goes through a private setter. On an actual change the setter updates the field,
 * invokes the matching callback, then stores 1 or 0 under a fixed key through LocalInfoLogic.
 * Setting the same value again does nothing. Subclasses add further settings in the same pattern.
 */
using UnityEngine;

/// <summary>
/// 游戏配置基类
/// </summary>
public class SimpleGameConfigBase
{
    #region public ctor
    public SimpleGameConfigBase(bool _musicState = true, bool _soundState = true, bool _tutorialState = false)
    {
        // The bool fields start false, so only true arguments pass the change check here; they
        // persist 1 and invoke the still no-op callbacks, since nobody could subscribe yet.
        MusicState = _musicState;
        SoundState = _soundState;
        TutorialState = _tutorialState;
    }
    #endregion

    #region property
    /// <summary>
    /// 音乐开关后回调
    /// </summary>
    public System.Action<bool> OnMusicStateChange = (a) => { };
    /// <summary>
    /// 音效开关后回调
    /// </summary>
    public System.Action<bool> OnSoundStateChange = (b) => { };
    /// <summary>
    /// 新手指引开关后回调
    /// </summary>
    public System.Action<bool> OnTutorialStateChange = (c) => { };

    /// <summary>
    /// 音乐开关
    /// </summary>
    private bool musicState;
    /// <summary>
    /// 音乐开关
    /// </summary>
    public bool MusicState
    {
        get
        {
            return musicState;
        }
        private set
        {
            // The comparison with the current value keeps repeated calls from re-firing the
            // callback or rewriting storage.
            if (musicState != value)
            {
                // The field is updated before the callback runs, so a handler reading MusicState
                // sees the new value.
                musicState = value;
                OnMusicStateChange(value);
                LocalInfoLogic.m_pIns.SetInt("MusicState", value?1:0);
            }
        }
    }

    /// <summary>
    /// 音效开关
    /// </summary>
    private bool soundState;
    /// <summary>
    /// 音效开关
    /// </summary>
    public bool SoundState
    {
        get
        {
            return soundState;
        }
        private set
        {
            if (soundState != value)
            {
                soundState = value;
                OnSoundStateChange(value);
                LocalInfoLogic.m_pIns.SetInt("SoundState", value ? 1 : 0);
            }
        }
    }

    /// <summary>
    /// 新手指引开关
    /// </summary>
    private bool tutorialState;
    /// <summary>
    /// 新手指引开关
    /// </summary>
    public bool TutorialState
    {
        get
        {
            return tutorialState;
        }
        private set
        {
            if (tutorialState != value)
            {
                tutorialState = value;
                OnTutorialStateChange(value);
                LocalInfoLogic.m_pIns.SetInt("TutorialState", value ? 1 : 0);
            }
        }
    }
    #endregion

    #region public method
    public void SetSoundState(bool _soundState)
    {
        SoundState = _soundState;
    }

    public void SetMusicState(bool _musicState)
    {
        MusicState = _musicState;
    }

    public void SetTutorialState(bool _tutorialState)
    {
        TutorialState = _tutorialState;
    }
    #endregion
}
