/*
 * Shows a sprite by name and an obtained marker with a status label. UpdateClothShow turns the
 * marker on or off and picks one of three fixed label texts.
 */
using UnityEngine;

public class BossIcon : MonoBehaviour {

    [SerializeField]
    UISprite bossIcon;
    [SerializeField]
    GameObject getObj;
    [SerializeField]
    UILabel clothTxt;
    public void SetBossIcon(string _icon)
    {
        bossIcon.spriteName = _icon;
        bossIcon.MakePixelPerfect();
    }

    public void UpdateClothShow(bool _get, bool _inBox)
    {
        getObj.SetActive(_get);    
        // Being obtained wins over the in-box flag, so _inBox only matters when _get is false.
        if(_get)
        {
            ExMethod.SetText(clothTxt, "已获得");
        }
        else
        {
            if(_inBox)
            {
                ExMethod.SetText(clothTxt, "请开宝箱");
            }
            else
            {
                ExMethod.SetText(clothTxt, "未获得");
            }
        }
    }
}
