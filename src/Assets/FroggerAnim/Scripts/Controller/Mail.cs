/*
 * Models a mail item parsed from JSON, with its chip attachments, and keeps a per-mail read flag
 * in PlayerPrefs under a key built from the mail ID. Init reads the flag, SetChecked writes it and
 * Close removes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

[Serializable]
public class Mail : Item
{
  public int EmailID;
  public string SendID;
  public string ReceiveID;
  public string Title;
  public string Content;
  public IDictionary<ChipType, int> AttachmentMap;
  public DateTime SendTime;

  public Mail() { }

  public bool IsChecked { get; private set; }
  public void SetChecked()
  {
    // Only the first call writes the flag and asks MailManager to recount new mail; later calls do
    // nothing.
    if (!IsChecked)
    {
      IsChecked = true;
      PlayerPrefs.SetInt("MailChecked" + EmailID, 1);
      Singleton<MailManager>.Instance.RefreshMailNewCount();
    }
  }

  public void Close()
  {
    PlayerPrefs.DeleteKey("MailChecked" + EmailID);
  }

  public Mail(JsonData _json)
  {
    Init(_json);
  }

  public override void Init(JsonData _json)
  {
    ID = EmailID = int.Parse(_json["ID"].ToString());
    SendID = _json["SEND_ID"].ToString();
    ReceiveID = _json["RECEIVE_ID"].ToString();
    Title = _json["TITLE"].ToString();
    Content = _json["CONTENT"].ToString();

    var attach = _json["ATTACHMENT"].ToString();
    if (attach == null || attach.Equals(string.Empty))
    {
      AttachmentMap = null;
    }
    else
    {
      AttachmentMap = new Dictionary<ChipType, int>();
      // ATTACHMENT holds entries like "3:5;7:1;", giving chip type 3 with count 5 and type 7 with
      // count 1; the empty piece after the trailing ';' is skipped. A repeated chip type makes Add
      // throw.
      string[] _itemArrs = attach.Split(';');
      for (int i = 0; i < _itemArrs.Length; i++)
      {
        if (_itemArrs[i] == null || _itemArrs[i].Equals(string.Empty))
        {
          continue;
        }
        string[] _itemArr = _itemArrs[i].Split(':');
        AttachmentMap.Add((ChipType)int.Parse(_itemArr[0]), int.Parse(_itemArr[1]));
      }
    }

    SendTime = DateTime.Parse(_json["SEND_TIME"].ToString());
    IsChecked = PlayerPrefs.GetInt("MailChecked" + EmailID, 0) == 1;
  }
}
