/*
 * Looks up animation clip paths in a CSV table and attaches clips to an Animation component on
 * demand. Each key and clip-name pair is loaded once; later requests for the same pair are served
 * from an in-memory cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimResourceManager
{
	private AnimResourceManager()
	{
	}
	
	private IList<AnimResourcePath> animResourceLst;
	public IList<AnimResourcePath> AnimResourceLst
	{
		get
		{
			if(null == animResourceLst)
			{
				// Loaded on first access only; every later read reuses the same list.
				animResourceLst = CSVTools.LoadAndAnalyse<AnimResourcePath>("CSV/AnimResourcesPath");
			}
			return animResourceLst;
		}
	}
	
	/// <summary>
	/// Linear scan that returns the first row whose key and clip name both match, or null when no
	/// row does.
	/// </summary>
	public AnimResourcePath GetAnimResourceInfo(string _keyName, string _animClipName)
	{
		AnimResourcePath ret = null;
		for(int i = 0; i < AnimResourceLst.Count; i++)
		{
			if(AnimResourceLst[i].KeyName.Equals(_keyName)
				&& AnimResourceLst[i].AnimClipName.Equals(_animClipName))
			{
				ret = AnimResourceLst[i];
				break;
			}
		}
		
		return ret;
	}
	
    private IDictionary<string, AnimationClip> cacheMap = new Dictionary<string, AnimationClip>();
	
    private string generalKey(string _keyName, string _animClipName)
    {
        return _keyName + _animClipName;
    }

	/// <summary>
	/// When the clip is missing from both the component and the cache, a matching CSV row must
	/// exist, because its path is read without a null check. TrimEnd strips trailing CR/LF left in
	/// the path field.
	/// </summary>
	public AnimationState AddAnimClip(Animation _anim, string _keyName, string _animClipName)
	{
		if(null == _anim.GetClip(_animClipName))
		{
			AnimationClip animClip = null;
            string key = generalKey(_keyName, _animClipName);
            if (!cacheMap.ContainsKey(key))
            {
				animClip = Resources.Load<AnimationClip>(GetAnimResourceInfo(_keyName, _animClipName).AnimPath.TrimEnd('\r', '\n'));
                
                // Add to cache
                cacheMap.Add(key, animClip);
                Resources.UnloadAsset(animClip);
            }
			
            // Get from cache
            animClip = cacheMap[key];
			
			_anim.AddClip(animClip, _animClipName);
		}
		return _anim[_animClipName];
	}
}
