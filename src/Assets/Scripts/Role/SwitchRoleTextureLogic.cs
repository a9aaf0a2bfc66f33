/*
 * Sets a texture on the current player model's renderers for a short time and restores the
 * originals 0.8 seconds later. Awake registers this component as m_pIns. TextureBackLst is created
 * in Start, so BackUp and SwitchTexture need Start to have run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SwitchRoleTextureLogic : MonoBehaviour {

    public static SwitchRoleTextureLogic m_pIns = null;
    [HideInInspector]
    public List<Texture> TextureBackLst;

    void Awake()
    {
        m_pIns = this;
    }
    
	void Start () {
        TextureBackLst = new List<Texture>();
	}

    public void BackUp(IList<Renderer> _renderLst, Texture _texture)
    {
        // Backups are appended without clearing. Callers depend on SwitchTexture's check that no
        // swap is already active.
        int cc = 0;
        for (int i = 0; i < _renderLst.Count; i++)
        {
            Renderer renderer = _renderLst[i];
            if (null == renderer) { continue; }
            for (int j = 0; j < renderer.materials.Length; j++)
            {
                TextureBackLst.Add(renderer.materials[j].mainTexture);
                cc++;
                renderer.materials[j].mainTexture = _texture;
            }
        }
    }

    /// <summary>
    /// Needs the same renderer list as BackUp so that the running index lines up with each
    /// material.
    /// </summary>
    public void Restore(IList<Renderer> _renderLst)
    {
        if (TextureBackLst.Count <= 0) { return; }
        int cc = 0;
        for (int i = 0; i < _renderLst.Count; i++)
        {
            Renderer renderer = _renderLst[i];
            if (renderer == null) { continue; }
            for (int j = 0; j < renderer.materials.Length; j++)
            {
                renderer.materials[j].mainTexture = TextureBackLst[cc++];
            }
        }
        TextureBackLst.Clear();
    }

    public void SwitchTexture()
    {
        // The guard stops a second swap from saving the replacement texture as if it were an
        // original.
        if (TextureBackLst.Count > 0 || RoleControl.m_pIns.m_bDash) { return; }
        RoleTexture role = RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<RoleTexture>();
        BackUp(role.GetModelRendererLst(), role.Texture2Change);
        // Invoke looks up the method by name, so renaming RestoreTexture breaks the delayed
        // restore.
        Invoke("RestoreTexture", 0.8f);
    }

    public void RestoreTexture()
    {
        RoleTexture role = RoleRunLogic.m_pIns.ModelLogicObj.CurrentModel.GetComponent<RoleTexture>();
        Restore(role.GetModelRendererLst());
    }

    /// <summary>
    /// Restores at once if a swap is pending. The Invoke that is still queued then finds an empty
    /// list and returns.
    /// </summary>
    public void BeforeDash()
    {
        if (TextureBackLst.Count > 0)
        {
            RestoreTexture();
        }
    }

    public void Reset()
    {
        BeforeDash();
    }
}
