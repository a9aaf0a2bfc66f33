/*
 * Keeps the follow point the role is on now plus a list of every registered point without
 * duplicates, so Reset can clear each one and drop the current one; it loops backward so each
 * RemoveAt leaves unvisited entries in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RoadFollowPointManager {
    public RoadFollowPoint CurFollowPoint4Role;
    private IList<RoadFollowPoint> followPointLst;

    private RoadFollowPointManager() {
        followPointLst = new List<RoadFollowPoint>();
    }

    public void Regist(RoadFollowPoint _roadFollowPoint) {
        if (!followPointLst.Contains(_roadFollowPoint)) {
            followPointLst.Add(_roadFollowPoint);
        }
    }

    public void Reset() {
        CurFollowPoint4Role = null;
        for (int i = followPointLst.Count - 1; i >= 0; i--) {
            followPointLst[i].Reset();
            followPointLst.RemoveAt(i);
        }
    }
}
