/*
 * Holds two renderer components that each resolve Mat from their own renderer and share
 * OptimizeMeshRender's texture handling. In Awake each records the name of its material's current
 * main texture and registers with OptimizeMeshRenderManager. The base class then swaps the texture
 * through the manager's reference-counted loading on enable and releases it on disable.
 */
using UnityEngine;

/// <summary>
/// 动态Material的Mesh渲染器
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class DynamicMeshRender : OptimizeMeshRender
{
    #region override
    public override Material Mat
    {
        get
        {
            // Renderer.material gives this renderer its own material instance, so replacing its
            // texture does not touch other objects sharing the asset.
            if (null == mat)
            {
                mat = GetComponent<MeshRenderer>().material;
            }
            return mat;
        }
    }

    #endregion

    #region protected method
    protected override void Awake()
    {
        // Unity runs Awake before the first OnEnable, so texName is set before the base OnEnable
        // asks the manager to load it.
        texName = Mat.mainTexture.name;
        Singleton<OptimizeMeshRenderManager>.Instance.RegistComponent(this);
    }
	#endregion
}

/// <summary>
/// 动态Material的Skinned的Mesh渲染器
/// </summary>
[RequireComponent(typeof(SkinnedMeshRenderer))]
public class DynamicSkinnedMeshRender : OptimizeMeshRender
{
    #region override
    public override Material Mat
    {
        get
        {
            if (null == mat)
            {
                mat = GetComponent<SkinnedMeshRenderer>().material;
            }
            return mat;
        }
    }
    #endregion

    #region protected method
    protected override void Awake()
    {
        // Same as the MeshRenderer variant, but the material comes from the SkinnedMeshRenderer.
        texName = Mat.mainTexture.name;
        Singleton<OptimizeMeshRenderManager>.Instance.RegistComponent(this);
    }
    #endregion
}
