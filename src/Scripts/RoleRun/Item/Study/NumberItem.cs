/*
 * Runs StudyItem setup first, then sets effect type to EFFECT_GET_ITEM.
 */
using UnityEngine;

public class NumberItem : StudyItem
{
    public override void Init()
    {
        base.Init();

        EffectType = EFFECT_TYPE.EFFECT_GET_ITEM;
    }
}
