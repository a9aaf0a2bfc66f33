/*
 * Texture with its URL and numeric ID; the string-ID constructor parses the ID and loads <id>.png
 * synchronously, leaving CurTex null if the bytes are not an image.
 */
using UnityEngine;

public class TexInfo
{
    public string Url;
    public int UniqueID;
    public Texture CurTex;

    public TexInfo(string _url, int _id, Texture _tex)
    {
        Url = _url;
        UniqueID = _id;

        initTex(_tex);
    }

    public TexInfo(string _url, string _idStr)
    {
        Url = _url;
        UniqueID = int.Parse(_idStr);

        FileTool.LoadTex(UniqueID + ".png", initTex);

    }

    void initTex(Texture _tex)
    {
        CurTex = _tex;
    }
}
