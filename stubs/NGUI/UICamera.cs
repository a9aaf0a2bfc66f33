// Stand-in for NGUI's UICamera (NGUI replacement): the UI camera.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;

	void Awake() { if (currentCamera == null) currentCamera = GetComponent<Camera>(); }
}
