/*
 * Double-soul prop starting at zero, with counting and saving inherited from PropBase.
 */
using UnityEngine;
using Random = UnityEngine.Random;
public class PropDoubleSoul : PropBase{

	public PropDoubleSoul():
        base(PROP_TYPE.DOUBLE_SOUL)
    { }
}
