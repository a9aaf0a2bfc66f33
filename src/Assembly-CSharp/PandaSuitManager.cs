/*
 * Extends the suit change for the panda by also retexturing the bamboo with the texture at suit
 * index minus one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PandaSuitManager : HeroSuitManager
{
	public List<Texture> BambooText;

	public GameObject BambooObj;

	public override void ChangeSuit(CLOTH_INDEX_TYPE _index, bool _npc = false, bool _inGame = false)
	{
		base.ChangeSuit(_index, _npc, _inGame);
		BambooObj.ChangeTex(BambooText[_index.GetSuitIndex() - 1]);
	}
}
