/*
 * Swaps the look of a set of renderers and puts it back afterwards. BackUpAll records each
 * material's main texture and shader, then gives the material the passed texture, the
 * Transparent/Diffuse shader and, where it has a _Color property, white at 0.3 alpha. RestoreAll
 * writes the recorded values back and empties the backups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextureSwitchController {
	private Shader shader;

	private List<Shader> shaderBackLst;
	private List<Color>  colorBackLst;
	private List<Texture> textureBackLst;
	public TextureSwitchController(){
		textureBackLst = new List<Texture>();
		shader= Shader.Find("Transparent/Diffuse");
		
		shaderBackLst = new List<Shader>();
		colorBackLst = new List<Color>();
	}
	public void BackUpAll(IList<Renderer> _renderLst, Texture _texture)
	{
		int j = 0;
		for(int i = 0; i < _renderLst.Count; i ++)
		{
			Renderer render = _renderLst[i];
			if(null == render )
				continue;
			for(int k = 0; k < render.materials.Length; k ++)
			{
				textureBackLst.Add(render.materials[k].mainTexture);
				shaderBackLst.Add(render.materials[k].shader);
				j ++;
				render.materials[k].mainTexture = _texture;
				render.materials[k].shader = shader;
				if(render.materials[k].HasProperty("_Color"))
				{
					colorBackLst.Add(render.materials[k].color);
					render.materials[k].color = new Color(1,1,1,0.3f);
				}
			}
		}
	}
	
	/// <summary>
	/// The backups are stored flat, one entry per material in visiting order, so this must get the
	/// same renderers in the same order with the same material counts and nulls in the same places.
	/// The early return makes a call with nothing backed up do nothing.
	/// </summary>
	public void RestoreAll(IList<Renderer> _renderLst)
	{
			
		if(textureBackLst.Count <= 0) return;
		int j = 0;
		for(int i = 0; i < _renderLst.Count; i ++)
		{
			Renderer render = _renderLst[i];
			if( null == render)
				continue;
			for(int k = 0; k < render.materials.Length; k++)
			{
				render.materials[k].mainTexture = textureBackLst[j];
				render.materials[k].shader = shaderBackLst[j];	
				if(render.materials[k].HasProperty("_Color"))
				{
					render.materials[k].color = colorBackLst[j];
				}
				j++;
			}
		}
		textureBackLst.Clear();
		shaderBackLst.Clear();
		colorBackLst.Clear();
		
	}
}
