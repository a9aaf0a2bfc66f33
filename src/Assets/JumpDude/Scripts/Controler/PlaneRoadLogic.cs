using UnityEngine;

public class PlaneRoadLogic : MonoBehaviour {
    public Collider CurCollider;

    public void SetColliderDisable() {
        CurCollider.enabled = false;
    }

    /// <summary>
    /// Re-enabled on each activation, so a collider switched off earlier does not carry over.
    /// </summary>
    void OnEnable() {
        CurCollider.enabled = true;
    }

    public void SetColliderEnable() {
        CurCollider.enabled = true;
    }
}
