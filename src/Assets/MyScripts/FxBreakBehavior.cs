/*
 * Breaking effect that, every Interval seconds of its lifetime, replays one child effect at a
 * random local x and y. The children are taken in round-robin order. Init hides all children and
 * schedules the first trigger, Update reuses the base lifetime timer, and Trigger restarts the
 * chosen child at the position RandomPos picked.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 破碎效果
/// </summary>
public class FxBreakBehavior : FxBase
{
    #region public field
    public List<GameObject> FxPrefabs;
    public float Interval;
    public Vector2 RangeX;
    public Vector2 RangeY;
    #endregion

    #region private field
    private Vector2 _randomValue;
    private float _nextTriggerTime;
    #endregion

    #region behaviour
    private int _nextFxFlag = 0;
    public override void Init(Transform transParent, string path)
    {
        // base.Init runs first because it zeroes _timing, which CalNextTriggerTime reads.
        base.Init(transParent, path);

        foreach (var item in FxPrefabs)
        {
            item.gameObject.SetActive(false);
        }
        _nextFxFlag = 0;

        CalNextTriggerTime();
    }

    public override void Update()
    {
        base.Update();
        // Example with 3 children and Interval 0.2: children 0, 1, 2 fire at 0.2, 0.4 and 0.6
        // seconds, then child 0 again at 0.8.
        if (_timing >= _nextTriggerTime)
        {
            RandomPos();
            CalNextTriggerTime();
            Trigger();
        }
    }

    void Trigger()
    {
        for (int i = 0; i < FxPrefabs.Count; i++)
        {
            if (_nextFxFlag == i)
            {
                // Toggling off and on restarts the child's effect even if it is still playing.
                FxPrefabs[i].gameObject.SetActive(false);
                FxPrefabs[i].gameObject.SetActive(true);
                // Only x and y are randomized; the child keeps its own z.
                FxPrefabs[i].transform.localPosition = new Vector3(_randomValue.x, _randomValue.y, FxPrefabs[i].transform.localPosition.z);
            }
        }

        // Wraps the index, for example from 2 back to 0 with three children.
        _nextFxFlag = (_nextFxFlag + 1) % FxPrefabs.Count;
    }

    void RandomPos()
    {
        // Float Random.Range includes both ends, so positions may land exactly on a range bound.
        float randomX = UnityEngine.Random.Range(RangeX.x, RangeX.y);
        float randomY = UnityEngine.Random.Range(RangeY.x, RangeY.y);
        _randomValue = new Vector2(randomX, randomY);
    }

    void CalNextTriggerTime()
    {
        _nextTriggerTime = _timing + Interval;
    }
    #endregion
}
