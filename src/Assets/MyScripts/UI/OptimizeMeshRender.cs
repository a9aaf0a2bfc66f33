/*
 * Base for renderers whose main texture is shared and reference-counted by
 * OptimizeMeshRenderManager. Subclasses supply Mat and set texName in Awake. Enabling loads the
 * texture by name and assigns it, disabling releases it by the current texture's name, and
 * destroying unregisters the component.
 */
using UnityEngine;

public abstract class OptimizeMeshRender : MonoBehaviour
{
    #region field
    protected Material mat;
    protected string texName;
    #endregion

    #region property
    /// <summary>
    /// 自身的Mat
    /// </summary>
    /// <value>The mat.</value>
    public abstract Material Mat { get; }
	#endregion

    #region public method
    protected virtual void OnEnable()
    {
        // Each enable adds one reference, balanced by the UnloadTex in OnDisable.
        Mat.mainTexture = Singleton<OptimizeMeshRenderManager>.Instance.LoadTex(texName);
    }

	protected virtual void OnDisable()
	{
        // With no texture assigned nothing is released, so no reference is freed.
        if (Mat.mainTexture != null)
        {
            // The name is read again in case the texture was replaced while enabled.
            texName = Mat.mainTexture.name;
            Singleton<OptimizeMeshRenderManager>.Instance.UnloadTex(texName);
        }
    }

    protected virtual void OnDestroy()
    {
        Singleton<OptimizeMeshRenderManager>.Instance.UnregistComponent(this);
    }
    #endregion

    #region protected method
    protected abstract void Awake();
    #endregion


}
