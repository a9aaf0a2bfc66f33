/*
 * Boost-ahead prop starting at zero, with counting and saving inherited from PropBase.
 */
using UnityEngine;
using Random = UnityEngine.Random;
public class PropBoostAhead : PropBase{

    public PropBoostAhead():
        base(PROP_TYPE.BOOST_AHEAD)
    { }	
}
