/*
 * A grid cell for one avatar. Init shows the sprite and marks the cell selected when its name
 * matches RegistPanel's current user icon; a click plays the button sound and hands the sprite
 * name back to RegistPanel.
 */
using System;
using UnityEngine;

public class IconViewItem : ViewItem<IconInfo>
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UISprite selection;

    public override void Init(IconInfo _info)
    {
        base.Init(_info);
        icon.spriteName = _info.IconName;
        icon.SetSpriteDynamicMax(ATLAS_TYPE.NONE, _info.IconName, 106);
        // Selection compares sprite names, so it follows whichever icon RegistPanel currently
        // shows.
        selection.gameObject.SetActive(icon.spriteName.Equals(RegistPanel.m_pIns.UserIcon.spriteName));
    }

    public void Invoke_Click()
    {
        SoundController.m_pIns.PlaySoundByName("Button");
        RegistPanel.m_pIns.SelectAndRefresh(icon.spriteName);
    }
}
