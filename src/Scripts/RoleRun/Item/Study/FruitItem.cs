/*
 * Runs StudyItem setup first, then sets effect type to EFFECT_GET_FRUIT.
 */
using UnityEngine;

public class FruitItem : StudyItem
{
    public override void Init()
    {
        base.Init();

        EffectType = EFFECT_TYPE.EFFECT_GET_FRUIT;
    }
}
