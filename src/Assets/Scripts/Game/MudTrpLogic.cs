/*
 * Covers the screen with a mud sprite when StartErase is called. The sprite stays opaque for the
 * trap's EraseTime, fades out over FadeTime, then hides; Update only works while the sprite is
 * active.
 */
using UnityEngine;

public class MudTrpLogic : MonoBehaviour
{
	public static MudTrpLogic m_pIns = null;

	public UISprite MudSprite;

	public float FadeTime = 0.5f;

	public bool StartEraseMud { get; private set; }

	private float timer;
	private float eraseTime;

	void Awake()
	{
		m_pIns = this;
		ResetMud();
	}

	public void StartErase(MudTrp _mudTrp)
	{
		eraseTime = _mudTrp.EraseTime;
		timer = 0;
		StartEraseMud = true;
		MudSprite.gameObject.SetActive(true);
		MudSprite.alpha = 1f;
		SoundController.m_pIns.PlaySoundByName("Mud");
	}

	public void ResetMud()
	{
		StartEraseMud = false;
		eraseTime = 0;
		timer = 0;
		MudSprite.gameObject.SetActive(false);
	}

	void Update()
	{
		if (GameUIController.m_pIns.m_PauseGame || !MudSprite.gameObject.activeSelf)
			return;

		timer += Time.deltaTime;
		if (timer < eraseTime)
			return;

		StartEraseMud = false;
		if (timer < eraseTime + FadeTime)
		{
			// The fade is linear: with eraseTime 3, FadeTime 0.5 and timer 3.25, alpha is 0.5.
			MudSprite.alpha = 1f - (timer - eraseTime) / FadeTime;
		}
		else
		{
			ResetMud();
		}
	}
}
