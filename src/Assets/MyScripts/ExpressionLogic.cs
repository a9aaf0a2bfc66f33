/*
 * Drives a character face by swapping textures on left eye, right eye and mouth objects, picked by
 * index from two inspector lists. Callers trigger a random mouth, a blink or a defeat face. A
 * blink closes one or both eyes with eye texture 0 and restores eye texture 1 after 0.2 seconds
 * through a delayed Invoke. For BHFather previewed in the third suit, mouth index 3 replaces the
 * usual mouths.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Expression logic.
/// 实际上只有嘴用的是UITexture,眼睛用的是Sprite
/// </summary>
public class ExpressionLogic : MonoBehaviour
{
	public GameObject LeftEye;
	public GameObject RightEye;
	public GameObject Mouth;

	public List<Texture> Tex4MouthLst;
	public List<Texture> Tex4EyeLst;

	/// <summary>
	/// 每隔几秒，嘴型随机
	/// </summary>
	public void RandomChangeMouth(int _roleType)
	{
		// BHFather wearing the third preview suit always gets mouth 3 instead of a random one.
		if (_roleType == GameLogicNew.RoleLogicNew.HeroType.BHFather && Singleton<SuitManager>.Instance.PreviewSuit(_roleType) == CLOTH_INDEX_TYPE.THIRD)
		{
			Mouth.ChangeTex(Tex4MouthLst[3]);
		}
		else
		{
			// Integer Random.Range excludes its maximum, so this yields 0, 1 or 2, and mouth 3 is
			// never picked at random.
			int RandomIndex = Random.Range(0, 3);
			Mouth.ChangeTex(Tex4MouthLst[RandomIndex]);
		}
	}

	/// <summary>
	/// 眨眼
	/// </summary>
	public void Nictation()
	{
		// Yields 0 or 1: a 1 blinks only the left eye, a 0 blinks both.
		int RandomIndex = Random.Range(0, 2);
		if (RandomIndex == 1)
		{
			LeftEye.ChangeTex(Tex4EyeLst[0]);
			// Invoke looks the method up by its name string, so renaming nictationLeftReset or
			// nictationReset silently breaks the reset.
			Invoke("nictationLeftReset", 0.2f);
		}
		else
		{
			LeftEye.ChangeTex(Tex4EyeLst[0]);
			RightEye.ChangeTex(Tex4EyeLst[0]);
			Invoke("nictationReset", 0.2f);
		}
	}
	void nictationLeftReset()
	{
		LeftEye.ChangeTex(Tex4EyeLst[1]);
	}

	void nictationReset()
	{
		LeftEye.ChangeTex(Tex4EyeLst[1]);
		RightEye.ChangeTex(Tex4EyeLst[1]);
	}

	/// <summary>
	/// 落败时做一个难看的脸
	/// </summary>
	public void MadeAFace()
	{
		LeftEye.ChangeTex(Tex4EyeLst[0]);
		RightEye.ChangeTex(Tex4EyeLst[0]);
		// Yields 0 or 1, so the defeat face uses only the first two mouths.
		int RandomIndex = Random.Range(0, 2);
		Mouth.ChangeTex(Tex4MouthLst[RandomIndex]);
	}

	public void MadeAFaceReset()
	{
		LeftEye.ChangeTex(Tex4EyeLst[1]);
		RightEye.ChangeTex(Tex4EyeLst[1]);
		// The role comes from the character panel's previewed role, not a parameter, so
		// CharacterPanelLogic.m_pIns must exist when this runs.
		if (CharacterPanelLogic.m_pIns.PreSeeRoleType == GameLogicNew.RoleLogicNew.HeroType.BHFather && Singleton<SuitManager>.Instance.PreviewSuit(GameLogicNew.RoleLogicNew.HeroType.BHFather) == CLOTH_INDEX_TYPE.THIRD)
		{
			Mouth.ChangeTex(Tex4MouthLst[3]);
		}
		else
		{
			// Mouth 2 is the resting mouth restored after a defeat face.
			Mouth.ChangeTex(Tex4MouthLst[2]);
		}
	}


}
