/*
 * One selectable avatar, parsed from a JSON object with id and icon_name keys into a numeric ID
 * and a sprite name.
 */
using LitJson;
using System;
using UnityEngine;

[Serializable]
public class IconInfo : Item
{
    public string IconName;

    public override void Init(JsonData _json)
    {
        ID = int.Parse(_json["id"].ToString());
        IconName = _json["icon_name"].ToString();
    }
}
