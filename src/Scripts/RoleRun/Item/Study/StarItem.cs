/*
 * Runs StudyItem setup first, then sets effect type to EFFECT_GET_COIN.
 */
using UnityEngine;

public class StarItem : StudyItem
{
    public override void Init()
    {
        base.Init();

        EffectType = EFFECT_TYPE.EFFECT_GET_COIN;
    }
}
