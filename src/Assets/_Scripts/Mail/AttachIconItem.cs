/*
 * Shows one mail attachment: its chip type icon in the given style, and the count prefixed with X.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttachIconItem : MonoBehaviour {

  public UISprite AttachIcon;
  public UILabel AttachCountTxt;

  public void Init(KeyValuePair<ChipType, int> _item, ATTACHICON_TYPE _type) {
    MailAwardIconTools.m_pIns.SetSprite(ref AttachIcon, _item.Key, _type);
    AttachCountTxt.SetText("X" + _item.Value);
  }
}
