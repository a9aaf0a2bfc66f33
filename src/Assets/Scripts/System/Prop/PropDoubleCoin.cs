/*
 * Double-coin prop starting at zero, with counting and saving inherited from PropBase.
 */
using UnityEngine;
using Random = UnityEngine.Random;
public class PropDoubleCoin : PropBase
{
    public PropDoubleCoin():
        base(PROP_TYPE.DOUBLE_COIN)
    { }
}
