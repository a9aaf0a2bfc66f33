/*
 * Curve piece that uses RoadCurveBase behaviour unchanged, with no overrides.
 */
using UnityEngine;

public class RoadCurveNormal : RoadCurveBase
{

}
