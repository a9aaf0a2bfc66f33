/*
 * Keeps a shadow object under its NPC. Each late frame it casts a ray down from one unit above the
 * controller and places the shadow 0.1 above the hit point.
 */
using UnityEngine;
public class NPCShadow : MonoBehaviour {

    public PKControl CurCtrl;

    RaycastHit hit;

    int layerMask;

    void Start()
    {
        // Mask of every layer except the coin layer, so coins never catch the shadow ray.
        layerMask = 1 << Common.COIN_LAYER;
        layerMask = ~layerMask;
    }

    void LateUpdate()
    {
        Vector3 _start = CurCtrl.transform.position;
        _start += Vector3.up;

        if (Physics.Raycast(_start, -Vector3.up, out hit, 100, layerMask))
        {
            transform.position = hit.point + new Vector3(0, 0.1f, 0);
        }
    }

    public void SetRenderEnable(bool able)
    {
        renderer.enabled = able;
    }
}
