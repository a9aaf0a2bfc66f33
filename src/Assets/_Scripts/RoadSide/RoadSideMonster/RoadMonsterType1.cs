/*
 * Concrete road-side monster; all behaviour comes from RoadMonsterTypeBase.
 */
using UnityEngine;

public class RoadMonsterType1 : RoadMonsterTypeBase {
}
