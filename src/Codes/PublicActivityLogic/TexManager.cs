/*
 * Caches downloaded award textures on disk. Each texture gets a random numeric ID and is saved as
 * <id>.png, and an index file, tex_ver.txt, lists "id,url" lines. The constructor reloads that
 * index and every listed PNG. RequestTex downloads only a URL that is neither pending nor already
 * known, and the success handler stores the texture and rewrites the index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TexManager
{
    /// <summary>
    /// Pending downloads keyed by URL, holding the ID picked for each; an entry lives from
    /// RequestTex until the success handler removes it.
    /// </summary>
    IDictionary<string, int> cacheRequestMap = new Dictionary<string, int>();
    IList<TexInfo> texInfoLst = new List<TexInfo>();

    public TexManager()
    {
        loadLocalInfo();
    }

    public void RequestTex(string _awardContent)
    {
        string contentUrl = _awardContent;

        if (cacheRequestMap.ContainsKey(contentUrl))
            return;

        TexInfo ti = this[contentUrl];
        if (ti == null)
        {
            // With integers, Random.Range excludes the upper bound, so IDs run from 10000 to
            // 19999.
            cacheRequestMap.Add(contentUrl, UnityEngine.Random.Range(10000, 20000));
            ActivityControl.m_pIns.RequestWWW(contentUrl, requestTexSuccess, requestTexFail);
        }
    }

    void requestTexSuccess(WWW _www)
    {
        // Looks up the pending entry by _www.url, which must equal the string given to RequestTex.
        TexInfo temp = new TexInfo(_www.url, cacheRequestMap[_www.url], _www.texture);
        cacheRequestMap.Remove(_www.url);

        FileTool.SaveTex(temp.UniqueID + ".png", _www.texture);

        // If the random ID equals one already listed, that entry takes the new URL and texture and
        // no entry is added.
        TexInfo curInfo = this[temp.UniqueID];

        if (curInfo != null)
        {
            curInfo.Url = temp.Url;
            curInfo.CurTex = temp.CurTex;
        }
        else
        {
            texInfoLst.Add(temp);
        }

        // Rewrites the whole index, one "id,url" line per entry, each ending in CRLF.
        string content = string.Empty;
        for (int i = 0; i < texInfoLst.Count; ++i)
        {
            content += texInfoLst[i].UniqueID + "," + texInfoLst[i].Url + "\r\n";
        }

        FileTool.Save2File("tex_ver.txt", content);
    }

    void requestTexFail(string _param)
    {
        Debug.LogError("requestTexFail:\t" + _param);
    }

    public TexInfo this[int _uniqueID]
    {
        get
        {
            for (int i = 0; i < texInfoLst.Count; ++i)
            {
                if (texInfoLst[i].UniqueID == _uniqueID)
                {
                    return texInfoLst[i];
                }
            }
            return null;
        }
    }

    public TexInfo this[string _url]
    {
        get
        {
            for (int i = 0; i < texInfoLst.Count; ++i)
            {
                // Matches any stored URL that begins with _url and returns the first.
                if (texInfoLst[i].Url.StartsWith(_url))
                {
                    return texInfoLst[i];
                }
            }
            return null;
        }
    }

    void loadLocalInfo()
    {
        IList<string> strLst = FileTool.LoadFile("tex_ver.txt");

        if (strLst != null)
        {
            for (int i = 0; i < strLst.Count; ++i)
            {
                // Only the text between the first and second comma becomes the URL; each entry's
                // PNG is loaded synchronously by the TexInfo constructor.
                string[] strArr = strLst[i].Split(',');
                texInfoLst.Add(new TexInfo(strArr[1], strArr[0]));
            }
        }
    }

    public override string ToString()
    {
        string content = string.Empty;
        for (int i = 0; i < texInfoLst.Count; ++i)
        {
            content += texInfoLst[i].UniqueID + "\t" + texInfoLst[i].Url + "\n";
        }
        return content;
    }
}
