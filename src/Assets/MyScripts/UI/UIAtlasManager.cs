/*
 * Caches NGUI-style UIAtlas assets from Resources with reference counting, stored in parallel
 * lists of name, atlas, count and last load frame kept at matching indices. LoadAtlas, under a
 * lock, returns a cached atlas with one more reference, or loads it with one reference.
 * UnloadAtlas only decrements, stopping at 0 and keeping the entry. DriveUpdate, when its
 * condition is true, releases every entry still at 0. Unloading is deferred so an atlas released
 * and requested again before the next clean-up is reused, not reloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAtlasManager
{
    /// <summary>
    /// The constructor is private, so the instance has to be created elsewhere.
    /// </summary>
    private UIAtlasManager()
    {
        lastUnloadAtlasFrameLst = new List<int>();
        loadedAtlasNameLst = new List<string>();
        loadedAtlasSourceLst = new List<UIAtlas>();
        loadedAtlasRefCountLst = new List<int>();
        lockHelper = new object();
    }

    #region field
    /// <summary>
    /// UI图集卸载所需的时间
    /// </summary>
    private int deltaFrameCount = 50;

    /// <summary>
    /// 最后UI图集引用计数为0的帧数
    /// </summary>
    private IList<int> lastUnloadAtlasFrameLst;
    /// <summary>
    /// 已经加载的图集名
    /// 索引应与loadedAtlasSourceLst,loadedAtlasRefCountLst同步
    /// </summary>
    private IList<string> loadedAtlasNameLst;

    /// <summary>
    /// 已经加载的图集对象
    /// 索引应与loadedAtlasNameLst,loadedAtlasRefCountLst同步
    /// </summary>
    private IList<UIAtlas> loadedAtlasSourceLst;

    /// <summary>
    /// 已经加载的图集对象所在场景地图的引用计数
    /// 索引应与loadedAtlasNameLst,loadedAtlasSourceLst同步
    /// </summary>
    private IList<int> loadedAtlasRefCountLst;

    /// <summary>
    /// 加载锁
    /// </summary>
    private object lockHelper;
    #endregion

    /// <summary>
    /// 加载UI图集
    /// </summary>    
    public UIAtlas LoadAtlas(string _atlasName)
    {
        // The lock covers loading only; UnloadAtlas and DriveUpdate work on the same lists without
        // taking it.
        lock (lockHelper)
        {
            UIAtlas atlas;
            //图集已经被加载
            if (loadedAtlasNameLst.Contains(_atlasName))
            {
                // A zero-count atlas awaiting clean-up is revived here: its count goes from 0 to 1
                // and the cached object is returned.
                int atlasIndex = loadedAtlasNameLst.GetIndex(_atlasName);
                loadedAtlasRefCountLst[atlasIndex]++;
                atlas = loadedAtlasSourceLst[atlasIndex];
                // The current frame is recorded on each load, in the same slot as the atlas.
                lastUnloadAtlasFrameLst[atlasIndex] = Time.frameCount;
                return atlas;
            }
            else//纹理还未被加载
            {
                //添加加载记录
                loadedAtlasNameLst.Add(_atlasName);
                // The asset path is "Atlas/" plus the name, so atlases must sit under a
                // Resources/Atlas folder.
                atlas = Resources.Load<UIAtlas>("Atlas/" + _atlasName);
                loadedAtlasSourceLst.Add(atlas);
                loadedAtlasRefCountLst.Add(1);
                lastUnloadAtlasFrameLst.Add(Time.frameCount);
                return atlas;
            }
        }
    }

    /// <summary>
    /// 卸载UI图集
    /// </summary>    
    public void UnloadAtlas(string _texName)
    {
        // An unknown name is ignored without error, unlike the texture manager.
        if (!loadedAtlasNameLst.Contains(_texName))
        {
        }
        else
        {
            int atlasIndex = loadedAtlasNameLst.GetIndex(_texName);
            // Example: count 2 becomes 1. Count 1, or a count already at 0, is set to 0 and left
            // for DriveUpdate.
            if (loadedAtlasRefCountLst[atlasIndex] - 1 > 0)
            {
                loadedAtlasRefCountLst[atlasIndex]--;
            }
            else
            {
                loadedAtlasRefCountLst[atlasIndex] = 0;
            }
        }
    }

    /// <summary>
    /// 每几帧驱动一次清理图集
    /// </summary>
    /// <param name="_condition">驱动条件</param>
    public void DriveUpdate(bool _condition)
    {
        if (!_condition)
        {
            return;
        }

        //引用计数为0的图集 倒序调用
        for (int i = lastUnloadAtlasFrameLst.Count - 1; i >= 0; i--)
        {
            if (loadedAtlasRefCountLst[i] == 0)
            {
                unloadAtlas(i);
            }
        }
    }

    #region private method
    /// <summary>
    /// 卸载指定索引图集
    /// </summary>
    /// <param name="_index">索引</param>
    private void unloadAtlas(int _index)
    {
        // Each parallel list loses the same index.
        lastUnloadAtlasFrameLst.RemoveAt(_index);
        loadedAtlasRefCountLst.RemoveAt(_index);
        loadedAtlasNameLst.RemoveAt(_index);
        // The atlas material's main texture is unloaded before the atlas is dropped from the
        // source list.
        Resources.UnloadAsset(loadedAtlasSourceLst[_index].spriteMaterial.mainTexture);
        loadedAtlasSourceLst.RemoveAt(_index);
    }
    #endregion

    #region DEBUG    
    public override string ToString()
    {
        // Debug dump: the name, atlas and count list sizes, then one line per entry with its name,
        // atlas name and count.
        string output = "nameLst: " + loadedAtlasNameLst.Count + "\t\tatlasLst: " + loadedAtlasSourceLst.Count + "\t\ttesRefLst: " + loadedAtlasRefCountLst.Count + "\n";
        for (int i = 0; i < loadedAtlasNameLst.Count; i++)
        {
            output = output + "\t\t" + loadedAtlasNameLst[i] + "\t" + loadedAtlasSourceLst[i].name + "\t" + loadedAtlasRefCountLst[i] + "\n";
        }
        return output;
    }
    #endregion
}
