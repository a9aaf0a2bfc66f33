/*
 * Shows any texture on an NGUI UISprite by building a one-sprite atlas on this GameObject whose
 * material uses that texture. The atlas and material are created on first use and reused after
 * that, so each call replaces the image for every sprite pointing at this atlas.
 */
using UnityEngine;

public class ImageLoader : MonoBehaviour
{
    private UIAtlas uiAtlas;
    public void Init(ref UISprite _sprite, Texture2D _tex, int _maxSize)
    {
        init(ref _sprite, _tex, _maxSize);
    }
    public void Init(ref UISprite _sprite, Texture _tex, int _maxSize)
    {
        init(ref _sprite, _tex, _maxSize);
    }

    /// <summary>
    /// A null texture leaves the sprite unchanged. The single sprite covers the whole texture and
    /// takes its name, so a 256x128 texture gives the rect 0,0,256,128.
    /// </summary>
    private void init(ref UISprite _sprite, Texture _tex, int _maxSize)
    {
        if (_tex == null)
        {
            return;
        }
        if (uiAtlas == null)
        {
            Shader shader = Shader.Find("Unlit/Transparent Colored");
            Material material = new Material(shader);
            uiAtlas = gameObject.AddComponent<UIAtlas>();
            uiAtlas.spriteMaterial = material;
        }
        uiAtlas.spriteMaterial.mainTexture = _tex;

        var spriteData = new UISpriteData();
        spriteData.name = _tex.name;
        spriteData.SetRect(0, 0, _tex.width, _tex.height);
        uiAtlas.spriteList.Clear();
        uiAtlas.spriteList.Add(spriteData);
        _sprite.atlas = uiAtlas;
        _sprite.spriteName = spriteData.name;
    }

}
