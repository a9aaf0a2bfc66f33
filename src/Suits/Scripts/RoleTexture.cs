/*
 * Keeps the list of renderers that make up the hero model. SwitchCloth adds the renderer on the
 * first child of each suit root from the HeroSuitManager. It skips roots with no children and
 * renderers already listed, so repeated calls add no duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleTexture : MonoBehaviour
{
    public List<Renderer> ModelRendererLst;
    public Texture Texture2Change = null;
	public Texture TextureWhenBeCovered = null;
	
    public List<Renderer> GetModelRendererLst()
    {
        return ModelRendererLst;
    }

    public void SwitchCloth(HeroSuitManager _heroSuitManager)
    {
        List<GameObject> suitList = _heroSuitManager.HeroSuitRoot;
        if (suitList != null)
        {
            for (int i = 0; i < suitList.Count; ++i)
            {
                if (suitList[i].transform.childCount > 0)
				{
					 Renderer renderer = suitList[i].transform.GetChild(0).GetComponent<Renderer>();
                    if (!ModelRendererLst.Contains(renderer))
                    {
                        ModelRendererLst.Add(renderer);
                    }
				}
            }
        }
    }
}
