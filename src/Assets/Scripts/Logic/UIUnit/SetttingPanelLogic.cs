/*
 * Forwards the music, sound and tutorial toggles to GameConfigInfo. Each toggle passes its new
 * boolean state unchanged.
 */
using UnityEngine;

public class SettingPanelLogic : MonoBehaviour
{
    public static SettingPanelLogic m_pIns = null;
    void Awake()
    {
        m_pIns = this;
    }


    public void Invoke_SetMusicState(bool _state)
    {
        GameRunningData.m_pIns.GameConfigInfo.SetMusicState(_state);
    }
    public void Invoke_SetSoundState(bool _state)
    {
        GameRunningData.m_pIns.GameConfigInfo.SetSoundState(_state);
    }
    public void Invoke_SetTutorialState(bool _state)
    {
        GameRunningData.m_pIns.GameConfigInfo.SetTutorialState(_state);
    }

}
