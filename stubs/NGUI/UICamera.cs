// Stand-in for NGUI's UICamera (NGUI replacement): the UI camera, and Notify, which delivers an event message (OnClick, OnPress...) to an object as NGUI does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	static int mNotifying = 0;

	/// <summary>
	/// Fixed by the first UICamera to wake; NGUI sets it to the camera of each event.
	/// </summary>
	void Awake() { if (currentCamera == null) currentCamera = GetComponent<Camera>(); }

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (mNotifying > 10 || go == null || !go.activeInHierarchy) return;
		++mNotifying;
		try { go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver); }
		finally { --mNotifying; }
	}
}
