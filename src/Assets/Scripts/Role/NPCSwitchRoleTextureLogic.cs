/*
 * NPC角色贴图更换
 * 
 * 
 * */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCSwitchRoleTextureLogic  {

    /// <summary>
    /// Supplies CurRoleTexture for the renderers and textures, and holds the BeInDash and BeCovered
    /// flags this class reads and sets.
    /// </summary>
    private PKControl npc;
    /// <summary>
    /// Holds one original mainTexture per material, in renderer and material order. A non-empty
    /// list means a swap is in effect.
    /// </summary>
    public List<Texture> TextureBackLst;

    /// <summary>
    /// This replacement shader is applied only by BackUpAll, for the covered look.
    /// </summary>
    private Shader shader;
    /// <summary>
    /// ShaderBackLst and ColorBackLst are filled only by BackUpAll. They run index for index with
    /// TextureBackLst, and a non-empty ShaderBackLst marks covered mode.
    /// </summary>
    public List<Shader> ShaderBackLst;
    public List<Color> ColorBackLst;
    public NPCSwitchRoleTextureLogic(PKControl _npc)
    {
        TextureBackLst = new List<Texture>();
        npc = _npc;
        shader = Shader.Find("Transparent/Diffuse");
        ShaderBackLst = new List<Shader>();
        ColorBackLst = new List<Color>(); 
    }

    /// <summary>
    /// Reset first undoes any earlier swap, so the saved textures are the real originals rather
    /// than an earlier replacement.
    /// </summary>
    public void BackUp(IList<Renderer> _renderLst, Texture _texture)
    {
        Reset();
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
    /// Restore must get the same renderers with the same material counts as at backup. The saved
    /// textures are read back by a running index, and null renderers are skipped on both passes so
    /// the index stays aligned.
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

    /// <summary>
    /// Does nothing while a swap is active or during a dash. Otherwise it applies Texture2Change
    /// and schedules its restore 0.8 seconds later.
    /// </summary>
    public void SwitchTexture()
    {
        if (TextureBackLst.Count > 0 || npc.BeInDash) { return; }
        RoleTexture role = npc.CurRoleTexture;
        BackUp(role.GetModelRendererLst(), role.Texture2Change);
        RestoreTexture();
    }

    public void RestoreTexture()
    {
        // This class is not a MonoBehaviour, so it runs the coroutine on RoleControl's instance.
        RoleControl.m_pIns.StartCoroutine(restoreTexture(0.8F));
    }

    IEnumerator restoreTexture(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        restoreTexture();
    }

    void restoreTexture()
    {
        // CurRoleTexture is read again when the restore runs, after the delay.
        RoleTexture role = npc.CurRoleTexture;
        Restore(role.GetModelRendererLst());
    }

    /// <summary>
    /// Covered mode is undone first because it also changed shaders and colours. A texture-only
    /// restore would leave those in place.
    /// </summary>
    public void BeforeDash()
    {
        if (ShaderBackLst.Count > 0)
        {
            restoreAll();
        }
        else if (TextureBackLst.Count > 0)
        {
            restoreTexture();
        }
    }

    public void Reset()
    {
        BeforeDash();
    }

    public void RestoreAll(float _timeDelay = 0F)
    {
        RoleControl.m_pIns.StartCoroutine(restoreAll(_timeDelay));
    }

    /// <summary>
    /// Unlike SwitchTexture, this schedules no restore. The covered look stays until RestoreAll or
    /// BeforeDash runs.
    /// </summary>
    public void SwitchTextureWhenBeCovered()
    {
        if (TextureBackLst.Count > 0 || npc.BeInDash) { return; }
        RoleTexture role = npc.CurRoleTexture;
        BackUpAll(role.GetModelRendererLst(), role.TextureWhenBeCovered);
        npc.BeCovered = true;
    }

    IEnumerator restoreAll(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        restoreAll();
    }

    void restoreAll()
    {
        RoleTexture role = npc.CurRoleTexture;
        RestoreAll(role.GetModelRendererLst());
        if (npc.BeCovered)
        {
            npc.BeCovered = false;
        }
    }


    /// <summary>
    /// Saves each material's texture, shader and colour, then applies the given texture, the
    /// transparent shader and white at 0.3 alpha. A material without _Color still saves white,
    /// which keeps the three lists the same length.
    /// </summary>
    public void BackUpAll(IList<Renderer> _renderLst, Texture _texture)
    {
        Reset();
        int cc = 0;
        for (int i = 0; i < _renderLst.Count; i++)
        {
            Renderer renderer = _renderLst[i];
            if (null == renderer) { continue; }
            for (int j = 0; j < renderer.materials.Length; j++)
            {
                TextureBackLst.Add(renderer.materials[j].mainTexture);
                ShaderBackLst.Add(renderer.materials[j].shader);
                cc++;
                renderer.materials[j].mainTexture = _texture;
                renderer.materials[j].shader = shader;
                ColorBackLst.Add(renderer.materials[j].HasProperty("_Color") ? renderer.materials[j].color : Color.white);
                // This check runs after the shader swap, so it tests the replacement shader.
                if (renderer.materials[j].HasProperty("_Color"))
                {
                    renderer.materials[j].color = new Color(1F, 1F, 1F, 0.3F);
                }
            }
        }
    }

    /// <summary>
    /// All three lists are read by one shared index cc. The shader is restored before the _Color
    /// check, so that check tests the original shader.
    /// </summary>
    public void RestoreAll(IList<Renderer> _renderLst)
    {
        if (TextureBackLst.Count <= 0) { return; }
        int cc = 0;
        for (int i = 0; i < _renderLst.Count; i++)
        {
            Renderer renderer = _renderLst[i];
            if (renderer == null) { continue; }
            for (int j = 0; j < renderer.materials.Length; j++)
            {
                renderer.materials[j].mainTexture = TextureBackLst[cc];
                renderer.materials[j].shader = ShaderBackLst[cc];
                if (renderer.materials[j].HasProperty("_Color"))
                {
                    renderer.materials[j].color = ColorBackLst[cc];
                }
                cc++;
            }
        }
        TextureBackLst.Clear();
        ShaderBackLst.Clear();
        ColorBackLst.Clear();
    }
}
