using UnityEngine;

/// <summary>
/// RequireComponent guarantees that GetComponent in curAnim finds an Animation on this object.
/// </summary>
[RequireComponent(typeof(Animation))]
public abstract class DynamicAnimControl : MonoBehaviour
{
	private Animation _curAnim;
	protected Animation curAnim 
	{
		get
		{
			if(null == _curAnim)
			{
				_curAnim = GetComponent<Animation>();
			}
			
			return _curAnim;
		}
	}
	
	/// <summary>
	/// Selects which CSV rows the clips come from; subclasses set it, and it must be set before any
	/// clip is requested.
	/// </summary>
	protected virtual string curKey { get; set; }

	/// <summary>
	/// Fades the animation with name 'animation' in over a period of time seconds to full weight and fades other animations out.
	/// </summary>
    public virtual void CrossFade(string _animClipName)
    {
		// The clip must be added before CrossFade, since Animation only plays clips already
		// registered on it. The same rule applies to the other play methods.
		Singleton<AnimResourceManager>.Instance.AddAnimClip(curAnim, curKey, _animClipName);
        curAnim.CrossFade(_animClipName);
    }

	/// <summary>
	/// Fades the animation with name 'animation' in over a period of time seconds to full weight and fades other animations out.
	/// </summary>
    public virtual void CrossFade(string _animClipName, float _fadeLength)
    {
		Singleton<AnimResourceManager>.Instance.AddAnimClip(curAnim, curKey, _animClipName);
        curAnim.CrossFade(_animClipName, _fadeLength);
    }

	/// <summary>
	/// Plays an animation without any blending. Stops all other animations that the Animation Component is playing.
	/// </summary>
    public virtual void Play(string _animClipName)
    {
		Singleton<AnimResourceManager>.Instance.AddAnimClip(curAnim, curKey, _animClipName);
        curAnim.Play(_animClipName);
    }

	/// <summary>
	/// Stops all playing animations that were started with this Animation.
	/// </summary>
	public virtual void Stop()
	{
		// Stop and IsPlaying load no clips; they act only on what is already registered.
		curAnim.Stop();
	}

    /// <summary>
    /// The clip of the animation.
    /// This is used when you need to play and control a single animation.
    /// </summary>
	public virtual AnimationState this[string _animClipName]
	{
		get
		{
			return Singleton<AnimResourceManager>.Instance.AddAnimClip(curAnim, curKey, _animClipName);
		}
	}
	
	public virtual bool isPlaying
	{
		get
		{
			return curAnim.isPlaying;
		}
	}

	/// <summary>
	/// Check if the named animation is playing or not.
	/// </summary>
	public virtual bool IsPlaying(string _animClipName)
	{
		return curAnim.IsPlaying(_animClipName);
	}
}
