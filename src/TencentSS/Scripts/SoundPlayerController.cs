/*
 * Gives each hero type its own AudioSource so that only one hero's voice is at full volume at a
 * time. Start pairs the components' AudioSources with RoleRunLogic.HeroTypeNameArr in order.
 * Playing a clip for a hero restarts that hero's source at AudioManager's volume and marks the
 * previously played hero as fading. Update lowers each fading source's volume every frame until it
 * reaches 0. fadingCount tracks how many sources are fading, so Update can skip the loop when it
 * is 0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-hero playback state. fadingSpeed is the volume lost per second while isFading is true.
/// </summary>
public class PlayerSoundState
{
	public AudioSource audioSource;
	public bool isFading;
	public float fadingSpeed;
}

public class SoundPlayerController : MonoBehaviour 
{
	#region -------------singleton---------------
	//instance
	public static SoundPlayerController m_pIns = null;
	
	private void Awake()
	{
		//单例化操作
		m_pIns = this;
	}
	#endregion

    #region -------------member-------------
    /// <summary>
    /// player的声音控制
    /// </summary>
    private Dictionary<string, PlayerSoundState> playerSoundStates;

    /// <summary>
    /// 当前处于淡出阶段的类型
    /// </summary>
    private string currentPlayerSoundType = string.Empty;
	
	/// <summary>
	/// 当前判断到第几个静音播放器了
	/// </summary>
	int fadingCount = 0;
    #endregion

    #region -------------private-------------
    private void Start()
    {
        AudioSource[] sources = this.gameObject.GetComponents<AudioSource>();

        // The i-th AudioSource goes to the i-th hero name. If there are fewer sources than names,
        // playerSoundStates stays null and every later lookup throws NullReferenceException.
        if (RoleRunLogic.HeroTypeNameArr.Length <= sources.Length)
        {
            this.playerSoundStates = new Dictionary<string, PlayerSoundState>();
            for (int i = 0; i < RoleRunLogic.HeroTypeNameArr.Length; i++)
            {
                PlayerSoundState _pSoundState = new PlayerSoundState();
                _pSoundState.audioSource = sources[i];
                _pSoundState.isFading = false;
                this.playerSoundStates.Add(RoleRunLogic.HeroTypeNameArr[i], _pSoundState);

                _pSoundState = null;
            }
        }
        else
        {
            Debug.LogError(">>>>>>>>>>>>>>>>>>>Player's audio source less " + RoleRunLogic.HeroTypeNameArr.Length + "\t" + sources.Length);
        }

    }
    #endregion

    #region -------------public interface-------------

    /// <summary>
    /// 播放指定种类的玩家声音片段
    /// </summary>
    /// <param name="_heroType"></param>
    /// <param name="_soundName"></param>
    public void PlaySoundByName(string _heroType, string _soundName)
    {
		// The clip name is the hero prefix plus the sound name. For example, "MeiXian_" and
		// "Competition Essentials" give "MeiXian_Competition Essentials". A missing clip returns
		// early.
		AudioClip _clip = SoundController.m_pIns.GetSoundClipByName(_heroType + _soundName);

		if(null == _clip)
		{
			return;
		}

        // The dictionary indexer throws KeyNotFoundException for an unknown hero. The null check
        // covers only a missing source.
        PlayerSoundState _pSoundState = this.playerSoundStates[_heroType];
        if (_pSoundState != null && _pSoundState.audioSource != null)
        {
            // If no AudioManager exists, the source keeps its current volume, which may be 0 after
            // a finished fade.
            _pSoundState.audioSource.volume = AudioManager.m_pIns != null ? AudioManager.m_pIns.m_SoundVolume : _pSoundState.audioSource.volume;
            // Cancelling a fade on replay lowers fadingCount so it keeps matching the sources that
            // are fading.
            if (_pSoundState.isFading)
            {
                _pSoundState.isFading = false;
                this.fadingCount--;
            }

            _pSoundState.audioSource.Stop();
            _pSoundState.audioSource.clip = _clip;
            _pSoundState.audioSource.Play();

            // The previous hero fades only when it differs from this one, so replaying the same
            // hero never fades itself.
            if (this.currentPlayerSoundType != string.Empty && _heroType != this.currentPlayerSoundType)
            {
                this.FadeSoundByType(this.currentPlayerSoundType);
            }
            this.currentPlayerSoundType = _heroType;
        }
        else
        {
            Debug.LogError("PlaySoundByName>>>>>>>>>>>>>>>>>>>PlayerSoundState is null! ");
        }
    }

    /// <summary>
    /// 停止指定玩家的声音播放
    /// </summary>
    /// <param name="_heroType"></param>
    public void FadeSoundByType(string _heroType = "")
    {
        if(_heroType == string.Empty)
        {
            return;
        }

        PlayerSoundState _pSoundState = this.playerSoundStates[_heroType];
        if (_pSoundState != null && _pSoundState.audioSource != null)
        {
            _pSoundState.isFading = true;
            // At speed 1, a volume of 0.6 takes about 0.6 seconds to reach 0. Calling this on a
            // source that is already fading adds to fadingCount again.
            _pSoundState.fadingSpeed = 1.0f;
			
			this.fadingCount ++;
			
        }
        else
        {
            Debug.LogError("FadeSoundByType>>>>>>>>>>>>>>>>>>>PlayerSoundState is null! ");
        }
    }
    #endregion

    #region -------------monobehaviour-------------
    void Update()
    {
		if(this.fadingCount>0)
		{
			int _stopCount = 0;
			for (int i = 0; i < RoleRunLogic.HeroTypeNameArr.Length; i++)
            {
                PlayerSoundState _pSoundState = this.playerSoundStates[RoleRunLogic.HeroTypeNameArr[i]];
                if (_pSoundState != null && _pSoundState.audioSource != null && _pSoundState.isFading)
                {
                    // For example, at 60 fps and speed 1 a volume of 0.8 drops about 0.0167 a
                    // frame and reaches 0 in about 48 frames. The clip is not stopped; it keeps
                    // playing silently until the next PlaySoundByName restores the volume.
                    _pSoundState.audioSource.volume -= _pSoundState.fadingSpeed * Time.deltaTime;
                    if (_pSoundState.audioSource.volume <= 0)
                    {
                        _pSoundState.isFading = false;
						
						this.fadingCount --;
                    }
                }
                else
                {
					_stopCount ++;
                }
			}
			
			// A pass that finds no source fading sets fadingCount to 0. That clears any extra
			// count and ends the per-frame loop.
			if(_stopCount>=RoleRunLogic.HeroTypeNameArr.Length)
			{
				this.fadingCount = 0;
			}
		}
    }
    #endregion
}
