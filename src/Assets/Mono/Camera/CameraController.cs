/*
 * Holds the main camera and two role-display cameras for the main and character panels; a camera
 * counts as on when its GameObject is active. Awake fills any camera not assigned in the
 * Inspector: the main one comes from Camera.main, and each role camera is created as a new
 * inactive child, so both stay off until a Set method is called.
 */
using UnityEngine;
/// <summary>
/// 相机总控：主相机，以及主界面/角色界面上展示角色用的两台相机的开关
/// </summary>
public class CameraController : MonoBehaviour
{
	public static CameraController m_pIns { get { return Singleton<CameraController>.Instance; } }

	public Camera MainCamera;
	public Camera MainPanelRoleCamera;
	public Camera CharacterPanelRoleCamera;

	void Awake()
	{
		if (MainCamera == null)
		{
			MainCamera = Camera.main;
		}
		if (MainPanelRoleCamera == null)
		{
			MainPanelRoleCamera = createRoleCamera("MainPanelRoleCamera");
		}
		if (CharacterPanelRoleCamera == null)
		{
			CharacterPanelRoleCamera = createRoleCamera("CharacterPanelRoleCamera");
		}
	}

	private Camera createRoleCamera(string _name)
	{
		GameObject go = new GameObject(_name);
		go.transform.parent = transform;
		go.SetActive(false);
		return go.AddComponent<Camera>();
	}

	public void MainPanelRoleSetCamera()
	{
		MainPanelRoleCamera.gameObject.SetActive(true);
	}

	public void MainPanelRoleResetCamera()
	{
		MainPanelRoleCamera.gameObject.SetActive(false);
	}

	public void CharacterPanelRoleSetCamera()
	{
		CharacterPanelRoleCamera.gameObject.SetActive(true);
	}

	public void CharacterPanelRoleResetCamera()
	{
		CharacterPanelRoleCamera.gameObject.SetActive(false);
	}
}
