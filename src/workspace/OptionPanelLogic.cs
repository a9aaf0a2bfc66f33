/*
 * Handles the options panel: sound, music and tutorial toggles, the about page, account info, the
 * redeem button and the restore result tips. Each toggle flips a flag on GameRunningData's config
 * and recolors its label. BindGameConfigSetting applies the current flags and assigns callbacks
 * that set volumes, "on" icons and the tutorial switch whenever a flag changes. OnEnable refreshes
 * the account block and the redeem button each time the panel opens.
 */
using UnityEngine;
using GameLogicNew.ItemLogic;

using Object = UnityEngine.Object;

public class OptionPanelLogic : BaseWin
{
    public static OptionPanelLogic m_pIns = null;

    public GameObject SystemSettings_Obj;
    public GameObject About_Obj;
    public GameObject AboutEgame_Obj;
    public UILabel nomalAboutVer_Lal;
    public UILabel EGameAboutVer_Lal;

    [SerializeField]
    UISprite BG;
    [SerializeField]
    private GameObject RestoreBtn;


    public GameObject MusicOn;
    public GameObject SoundOn;
    public GameObject TutorialOn;

    public UILabel text_Sound;
    public UILabel text_Music;
    public UILabel text_Tutorial;

    public GameObject UserInfoObj;
    public Transform DescObj;
    public UILabel UserName;
    public UILabel UserID;

    [SerializeField]
    private GameObject redeemBtn;


    /// <summary>
    /// Label colors for an enabled and a disabled option, given as RGB fractions.
    /// </summary>
    Color activeColor    = new Color(0.0745098039f, 0.462745098f, 0.337254902f);
    Color disActiveColor = new Color(0.3647058824f, 0.6588235294f, 0.6901960784f);
    private bool mIsRestoring;
    private RestoreTip _restoreTipObj;
    private RestoringTip _restoringTipObj;
    [SerializeField]
    private UILabel btnTxt;
    /// <summary>
    /// Starts with sound and music shown as enabled and tutorial as disabled, whatever the stored
    /// flags are, until a toggle recolors them.
    /// </summary>
    private void Awake()
    {
        m_pIns = this;
        text_Sound.color = activeColor;
        text_Music.color = activeColor;
        text_Tutorial.color = disActiveColor;
        UIBackgroundFit.AdaptiveBG(BG);
        RestoreBtn.SetActive(false);
    }
    /// <summary>
    /// Returns the panel to the settings page and hides both about pages.
    /// </summary>
    public void SomeInit()
    {
        SystemSettings_Obj.SetActive(true);
        About_Obj.SetActive(false);
        AboutEgame_Obj.SetActive(false);
    }
    /// <summary>
    /// The version defaults to "V1.7" and is replaced only on the PC_THREENET channel. There,
    /// MobileType 3 or the standalone flag selects the alternate about page, but the Gamebase flag
    /// overrides that choice. For example, with MobileType 3 and the Gamebase flag set, the normal
    /// page is shown.
    /// </summary>
    public void Invoke_About()
    {
        SystemSettings_Obj.SetActive(false);
        var version = "V1.7";
        if(PGIAPManager.sharedInstance.payChannel == PAY_CHANNEL.PC_THREENET) {
            PayThreeNet pay = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
            version = "V" + pay.GetVersionName();

            if(PGIAPManager.sharedInstance.MobileType == 3 || GameRunningData.m_pIns.m_bIsAloneEgame) {
                AboutEgame_Obj.SetActive(true);
                EGameAboutVer_Lal.SetText(version);
            }
            else {
                About_Obj.SetActive(true);
                nomalAboutVer_Lal.SetText(version);
            }
            if(GameRunningData.m_pIns.m_bIsGamebaseVer) {
                AboutEgame_Obj.SetActive(false);
                About_Obj.SetActive(true);
                nomalAboutVer_Lal.SetText(version);
            }
        }
        else {
            About_Obj.SetActive(true);
            nomalAboutVer_Lal.SetText(version);
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    public void Invoke_CloseAout()
    {
        SomeInit();
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    public void Invoke_SetColorFalse()
    {
        text_Sound.color    = disActiveColor;
        text_Music.color    = disActiveColor;
        text_Tutorial.color = disActiveColor;
    }
    /// <summary>
    /// Only the label color is set here; volume and icon follow through the OnMusicStateChange
    /// callback assigned in BindGameConfigSetting, when the config raises it.
    /// </summary>
    public void Invoke_EnableMusic()
    {
        if (GameRunningData.m_pIns.GameConfigInfo.MusicState)
        {
            text_Music.color = disActiveColor;
            GameRunningData.m_pIns.GameConfigInfo.SetMusicState(false);
        }
        else
        {
            text_Music.color = activeColor; 
            GameRunningData.m_pIns.GameConfigInfo.SetMusicState(true);
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    public void Invoke_EnableSound()
    {
        if (GameRunningData.m_pIns.GameConfigInfo.SoundState)
        {
            text_Sound.color = disActiveColor;
            GameRunningData.m_pIns.GameConfigInfo.SetSoundState(false);
        }
        else
        {
            text_Sound.color = activeColor;
            GameRunningData.m_pIns.GameConfigInfo.SetSoundState(true);
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }
    /// <summary>
    /// Turning the tutorial off also shows the redeem button the next time the panel is enabled,
    /// through initRedeemBtn.
    /// </summary>
    public void Invoke_EnableTutorial()
    {
        if (GameRunningData.m_pIns.GameConfigInfo.TutorialState)
        {
            text_Tutorial.color = disActiveColor;
            GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(false);
        }
        else
        {
            text_Tutorial.color = activeColor;
            GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(true);
        }
        SoundController.m_pIns.PlaySoundByName("Button");
    }

    /// <summary>
    /// Registered users see their name and ID, and the description moves up to y 94 to make room;
    /// otherwise the block is hidden and the description sits at y 52.
    /// </summary>
    void updateUserInfo() {
        if (UserAccount.Instance.IsRegisted) {
            UserInfoObj.SetActive(true);
            DescObj.localPosition = new Vector3(0, 94, 0);
            UserID.SetText(UserAccount.Instance.UID);
            UserName.SetText(UserAccount.Instance.UName);
        }
        else {
            UserInfoObj.SetActive(false);
            DescObj.localPosition = new Vector3(0, 52, 0);
        }
    }

    private void OnEnable() {
        updateUserInfo();
        initRedeemBtn();
    }

    private void OnDisable() {
    }

    /// <summary>
    /// Applies the stored states immediately, then assigns the callbacks with "=", replacing any
    /// handler bound earlier rather than adding another.
    /// </summary>
    public void BindGameConfigSetting(SimpleGameConfigBase _gameConfigInfo) {
        setMusicState(_gameConfigInfo.MusicState);
        setSoundState(_gameConfigInfo.SoundState);
        setTutorialState(_gameConfigInfo.TutorialState);

        _gameConfigInfo.OnMusicStateChange = (_musicState) => {
            setMusicState(_musicState);
        };
        _gameConfigInfo.OnSoundStateChange = (_soundState) => {
            setSoundState(_soundState);
        };
        _gameConfigInfo.OnTutorialStateChange = (_tutorialState) => {
            setTutorialState(_tutorialState);
        };
    }

    /// <summary>
    /// An enabled music state sets the volume to 0.35 and a disabled one to 0; sound below uses 1
    /// and 0.
    /// </summary>
    private void setMusicState(bool _musicState) {
        AudioManager.m_pIns.UpdateMusicVolume(_musicState ? 0.35f : 0f);
        MusicOn.SetActive(_musicState);
    }

    private void setSoundState(bool _soundState) {
        AudioManager.m_pIns.UpdateSoundVolume(_soundState ? 1f : 0f);
        SoundOn.SetActive(_soundState);
    }

    private void setTutorialState(bool _tutorialState) {
        Singleton<TutorialControl>.Instance.IsTutorialEnable = _tutorialState;
        TutorialOn.SetActive(_tutorialState);
    }


    public void Invoke_BringInLastPanel() {
        UILogic.m_pIns.BringLastPanelIn();
    }

    public void Invoke_OpenRedeemPanel() {
        PopPackageLogic.m_pIns.Invoke_OpenRedeemPanel();
    }

    /// <summary>
    /// The redeem button is shown only while the tutorial is disabled.
    /// </summary>
    private void initRedeemBtn() {
        redeemBtn.SetActive(!Singleton<TutorialControl>.Instance.IsTutorialEnable);
    }

    /// <summary>
    /// The tip is registered on first access and the same instance is reused afterwards.
    /// </summary>
    private RestoreTip restoreTipObj {
        get {
            if(null == _restoreTipObj)
                _restoreTipObj = PopPackageLogic.m_pIns.RegistTip<RestoreTip>("RestoreTip");
            return _restoreTipObj;
        }
    }

    private RestoringTip restoringTipObj {
        get {
            if(null == _restoringTipObj)
                _restoringTipObj = PopPackageLogic.m_pIns.RegistTip<RestoringTip>("RestoringTip");
            return _restoringTipObj;
        }
    }

    public void Inovke_RestoreBtn() {
    }


    /// <summary>
    /// Always hides the restoring tip and clears the flag. On success, the success tip appears only
    /// when PayManager reports every item restored, so a partial restore shows nothing; a failure
    /// shows the failure tip.
    /// </summary>
    public void OnRestoreFinished(bool _success)
    {
        restoringTipObj.Show(false);
        mIsRestoring = false;
        if(_success)
        {
            if(PayManager.m_pIns.IsAllItemsRestored())
            {
                restoreTipObj.Show(true, true);
            }
        }
        else
        {
            restoreTipObj.Show(true, false);
        }
    }
    /// <summary>
    /// The label names the action the next press performs, so "CloseAllLevel" appears while all
    /// levels are open. It also casts payInfo to PayThreeNet and passes it a fixed push string
    /// whose parts are separated by semicolons.
    /// </summary>
    public void Invoke_SwitchAllLevel()
    {
        GameUIController.m_pIns.OpenAllLevel = !GameUIController.m_pIns.OpenAllLevel;
        btnTxt.SetText(GameUIController.m_pIns.OpenAllLevel ? "CloseAllLevel" : "OpenAllLevel");

        PayThreeNet pay = (PayThreeNet)PGIAPManager.sharedInstance.payInfo;
        string dis = "PUSH11;1;大二儿子2乐园跑酷;免费宝箱正在等着您！";
        pay.SetPushTime(dis);
    }

}
