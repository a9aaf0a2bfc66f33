/*
 * Caches Texture2D assets from Resources by name with reference counting, and keeps a list of
 * registered OptimizeMeshRender components. Three parallel lists hold the name, texture and count
 * for each loaded texture at the same index. Every add and removal must touch all three to keep
 * them aligned. LoadTex loads on the first request and counts later ones. UnloadTex decrements,
 * and on the last reference removes the entry and unloads the asset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 优化Mesh渲染管理器
/// </summary>
public class OptimizeMeshRenderManager
{
    #region ctor
    /// <summary>
    /// The constructor is private, so the instance comes through
    /// Singleton&lt;OptimizeMeshRenderManager&gt;.Instance.
    /// </summary>
    private OptimizeMeshRenderManager()
    {
        optimizeMeshRenderLst = new List<OptimizeMeshRender>();
        loadedTexNameLst = new List<string>();
        loadedTexSourceLst = new List<Texture2D>();
        loadedTexRefCountLst = new List<int>();
    }
    #endregion

    #region field
    /// <summary>
    /// OptimizeMeshRender的组件集合
    /// </summary>
    private IList<OptimizeMeshRender> optimizeMeshRenderLst;

    #region 管理资源
    /// <summary>
    /// 已经加载的纹理名
    /// 索引应与loadedTexSourceLst,loadedTexRefCountLst同步
    /// </summary>
    private IList<string> loadedTexNameLst;

    /// <summary>
    /// 已经加载的纹理对象
    /// 索引应与loadedTexNameLst,loadedTexRefCountLst同步
    /// </summary>
    private IList<Texture2D> loadedTexSourceLst;

    /// <summary>
    /// 已经加载的纹理对象所在场景地图的引用计数
    /// 索引应与loadedTexNameLst,loadedTexSourceLst同步
    /// </summary>
    private IList<int> loadedTexRefCountLst;

    #endregion
    #endregion

    #region behaviour
    /// <summary>
    /// 注册优化的Mesh渲染器
    /// </summary>    
    public void RegistComponent(OptimizeMeshRender _optimizeComponent)
    {
        // Duplicate registration is ignored, so each component appears at most once.
        if (!optimizeMeshRenderLst.Contains(_optimizeComponent))
        {
            optimizeMeshRenderLst.Add(_optimizeComponent);
        }
    }
    /// <summary>
    ///  卸载优化的Mesh渲染器
    /// </summary>    
    public void UnregistComponent(OptimizeMeshRender _optimizeComponent)
    {
        if (optimizeMeshRenderLst.Contains(_optimizeComponent))
        {
            optimizeMeshRenderLst.Remove(_optimizeComponent);
        }
    }

    /// <summary>
    /// 加载纹理
    /// </summary>    
    public Texture2D LoadTex(string _texName)
    {
        Texture2D tex;
        //纹理已经被加载
        if (loadedTexNameLst.Contains(_texName))
        {
            // The same index then selects the count and texture in the parallel lists.
            int texIndex = loadedTexNameLst.GetIndex(_texName);
            loadedTexRefCountLst[texIndex]++;
            tex = loadedTexSourceLst[texIndex];
        }
        else//纹理还未被加载
        {
            //添加加载记录
            loadedTexNameLst.Add(_texName);
            // The asset path is "Texture/Role/" plus the name, so textures must sit under a
            // Resources/Texture/Role folder.
            tex = Resources.Load<Texture2D>("Texture/Role/" + _texName);
            loadedTexSourceLst.Add(tex);
            loadedTexRefCountLst.Add(1);
        }
        return tex;
    }

    /// <summary>
    /// 卸载纹理
    /// </summary>    
    public void UnloadTex(string _texName)
    {
        // Unloading a name that is not loaded throws, so every UnloadTex must pair with an earlier
        // LoadTex.
        if (!loadedTexNameLst.Contains(_texName))
        {
            throw new System.Exception("There is no texture: " + _texName + " to unload!!");
        }
        else
        {
            int texIndex = loadedTexNameLst.GetIndex(_texName);
            // Example: after two LoadTex("a") calls the count is 2. The first unload leaves 1, and
            // the second removes the entry and unloads the asset.
            if (loadedTexRefCountLst[texIndex] - 1 > 0)
            {
                loadedTexRefCountLst[texIndex]--;
            }
            else
            {
                loadedTexRefCountLst.RemoveAt(texIndex);
                loadedTexNameLst.RemoveAt(texIndex);
                // The texture is read at texIndex before its own RemoveAt; the name and count
                // lists were already shortened, but the texture list still holds it there.
                Resources.UnloadAsset(loadedTexSourceLst[texIndex]);
                loadedTexSourceLst.RemoveAt(texIndex);
            }
        }
    }
    #endregion

    #region method
    public override string ToString()
    {
        // Debug dump: the three list sizes, which should match, then one line per entry with its
        // name, texture name and count.
        string output = "nameLst: " + loadedTexNameLst.Count + "\t\ttexLst: " + loadedTexSourceLst.Count + "\t\ttesRefLst: " + loadedTexRefCountLst.Count + "\n";
        for (int i = 0; i < loadedTexNameLst.Count; i++)
        {
            output = output + "\t\t" + loadedTexNameLst[i] + "\t" + loadedTexSourceLst[i].name + "\t" + loadedTexRefCountLst[i] + "\n";
        }
        return output;
    }
    #endregion
}
