/*
 * Turns the object about its local z axis by 0.8 degrees every frame, so its speed depends on
 * frame rate (48 degrees per second at 60 frames).
 */
using UnityEngine;

public class PopPackageStarRotate : MonoBehaviour
{
    private static float starRotSpeed = 0.8f;

    void Update()
    {
        Vector3 toRotVec3 = new Vector3(0, 0, 1);
        Vector3 curStarRot = transform.localEulerAngles;
        transform.localEulerAngles = curStarRot + starRotSpeed * toRotVec3;
    }
}
