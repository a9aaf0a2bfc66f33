/*
 * Extends the base settings with a language choice. It keeps the same pattern: a private setter
 * that, only on an actual change, fires a callback and persists the value through LocalInfoLogic.
 * Music, sound and tutorial all default to off here, unlike the base class.
 */
using UnityEngine;

/// <summary>
/// 游戏配置
/// 包括语言类型
/// </summary>
public class GameConfig : SimpleGameConfigBase
{
    #region public ctor
    /// <summary>
    /// Field initializers run before the base constructor, so the callbacks already exist when the
    /// base sets its flags.
    /// </summary>
    public GameConfig(LANGUAGE_TYPE _languageType = LANGUAGE_TYPE.CHINESE,
        bool _musicState = false,
        bool _soundState = false,
        bool _tutorialState = false)
        : base(_musicState, _soundState, _tutorialState)
    {
        // This fires the callback and persists the language only when it differs from the field's
        // default enum value.
        LanguageType = _languageType;
    }
    #endregion

    #region property
    public System.Action<LANGUAGE_TYPE> OnLanguageTypeChange = (a) => { };

    /// <summary>
    /// 语言类型
    /// </summary>
    private LANGUAGE_TYPE languageType;
    /// <summary>
    /// 语言类型
    /// </summary>
    public LANGUAGE_TYPE LanguageType
    {
        get
        {
            return languageType;
        }
        private set
        {
            if (languageType != value)
            {
                languageType = value;
                OnLanguageTypeChange(value);
                // Stored as the enum's name string under the LanguageType key.
                LocalInfoLogic.m_pIns.SetString("LanguageType", value.ToString());
            }
        }
    }
    #endregion

    #region public
    public void SetLanguageType(LANGUAGE_TYPE _lenguageType)
    {
        LanguageType = _lenguageType;
    }
    #endregion
}
