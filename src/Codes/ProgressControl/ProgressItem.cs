/*
 * Bar view for one progress entry; SetValue shows the remaining part, so progress 0.25 sets the
 * slider to 0.75.
 */
using UnityEngine;

public class ProgressItem : MonoBehaviour 
{

    public ProgressType PT;
    public GameObject ItemRoot;
    public UISprite Icon;
    public NGUISlider SliderObj;

    /*
     * ProgressBase  -> ProgressItem
     */
    public void SetValue(float _value)
    {
        SliderObj.SetValue(1f - _value);

    }
}
