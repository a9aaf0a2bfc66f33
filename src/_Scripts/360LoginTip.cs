/*
 * Hides the login tip panel, clears the 360 login state flag on LayoutManager4360SDK and plays the
 * button sound.
 */
using UnityEngine;

public class _360LoginTip : MonoBehaviour
{
    public void Invoke_Close360TipPanel()
    {
        gameObject.SetActive(false);
        LayoutManager4360SDK.m_pIns.Is360LoginState = false;
        SoundController.m_pIns.PlaySoundByName("Button");
    }
}
