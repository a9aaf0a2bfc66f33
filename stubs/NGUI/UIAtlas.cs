// Stand-in for NGUI's UIAtlas and UISpriteData (NGUI replacement): an atlas is its material and the list of its sprites' names and rectangles.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;

	public void SetRect(int x, int y, int width, int height)
	{
		this.x = x; this.y = y; this.width = width; this.height = height;
	}
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public Material spriteMaterial { get { return material; } set { material = value; } }
	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value; } }

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in mSprites) if (s != null && s.name == name) return s;
		return null;
	}
}
