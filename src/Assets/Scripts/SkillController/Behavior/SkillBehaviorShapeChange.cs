/*
 * Turns the boss into boss config ChangeId. Trigger plays the skill animation, saves the camera
 * position and sets invincibility. A ground target changes at once. An air target pauses the game
 * and moves the camera in; Update then calls ReadyChange after ChangeDealy, and that jump ends in
 * JumpEnd, which rolls the camera back, unpauses and changes. Change swaps the boss, keeping its
 * current health.
 */
using UnityEngine;

public class SkillBehaviorShapeChange : SkillBehaviorBase
{
	private SkillBehaviorShapeChangeParam _paramData;
	private Vector3 _cameraOldPos;
	private bool _readyChange;

	public SkillBehaviorShapeChange():base()
	{
	}

	public override void Init (SkillController skillCtrl, LevelBossSkillConfig data)
	{
		base.Init (skillCtrl, data);
		// Init replaces the parameter object so the cast in Trigger yields this type.
		_skillBehaviorParam = new SkillBehaviorShapeChangeParam();
	}

	public override void Trigger (string param = null)
	{
		base.Trigger (param);
		_paramData = _skillBehaviorParam as SkillBehaviorShapeChangeParam;

		SkillCtrl.Character.AnimaCtrl.TempSkillAnimName = _data.SkillAnimClip;
		SkillCtrl.Character.AnimaCtrl.ChangeState(AnimaStateType.AnimaStateSkill);

		_readyChange = true;
		_cameraOldPos = CameraController.m_pIns.MainCamera.transform.position;

		SkillCtrl.Character.AnimaCtrl.PlayAudiosFromStateType(AnimaStateType.AnimaStateAppear);

		//無敵開始
		SkillCtrl.Character.Invincible = true;

		if(
			DataManager.LevelBossDatas[_paramData.ChangeId].LevelBossType
			== (int)LevelBossType.AirLevelBoss
		)
		{
			GameUIController.m_pIns.PauseGame(true);

			BossCameraAnim.Instance.Trigger(_skillCtrl.Character.Position
				+ new Vector3(0, _skillCtrl.Character.LevelBossData.Height, 0),
				CameraController.m_pIns.MainCamera.transform,
				DataManager.LevelBossDatas[_paramData.ChangeId].CameraMVDistance,
				_paramData.ChangeDealy - 0.15f);
			_readyChange = false;
		}
		else
		{
			Change();
		}


	}

	public override void Update()
	{
		base.Update ();

		// Update has no pause check: an air target paused the game in Trigger and cleared
		// _readyChange, and still waits here for _timing to reach ChangeDealy.
		if(_timing >= _paramData.ChangeDealy && !_readyChange)
		{
			if(DataManager.LevelBossDatas[_paramData.ChangeId].LevelBossType
				== (int)LevelBossType.AirLevelBoss)
			{
				ReadyChange();
			}
			else
			{
				Change();
			}
			
			_readyChange = true;		
		}
	}


	void JumpEnd()
	{
		BossCameraAnim.Instance.Trigger(_cameraOldPos,
			CameraController.m_pIns.MainCamera.transform,
			1f, 0.5f, CameraRollEnd);

		Change();
	}

	void CameraRollEnd()
	{
		GameUIController.m_pIns.PauseGame(false);
	}

	public void ReadyChange()
	{
		float operaterPosY = 10f;

		float acc = 15f;
		float height = DataManager.LevelBossDatas[_paramData.ChangeId].OperaterPosY;

		// With operaterPosY 10 and acc 15: Vmax is 0.667 and jumpHeight 3.33, and for height 2
		// delayStartTime is sqrt(2×1.33/15) ≈ 0.42, so the turn takes about 1.09; height must stay
		// at or below 3.33 for a real root.
		float Vmax = operaterPosY / acc;
		float jumpHeight = 0.5f * acc * Vmax * Vmax;
		float delayStartTime = Mathf.Sqrt((2 * (jumpHeight - height)) / acc);

		_skillCtrl.Character.MoveBehavior.TriggerTurn(
			ROW_TYPE.MIDDLE,
			JumpEnd,
			Vmax + delayStartTime,
			operaterPosY,
			height
		);
		_skillCtrl.Character.MoveBehavior.JumpAcc = acc;
	}

	private void Change()
	{
		LevelBossManager.Instance.CurLevelBoss.ReturnResource();
		LevelBossManager.Instance.CreateLevelBoss(_paramData.ChangeId, _skillCtrl.Character.CurHealth,
			_skillCtrl.Character.LevelBossData.Healths, _paramData.ChangeAIId, _skillCtrl.Character.LevelBossData.ModelName,
			false, _skillCtrl.Character.Position.x, false);

		End();
	}

	public override void End ()
	{
		base.End ();
	}
}
