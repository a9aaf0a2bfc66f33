/*
 * Pools TextureSwitchController objects behind a singleton. GetOneController hands out the oldest
 * recycled controller, or a new one when the pool is empty. Recycle appends a controller to the
 * pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadTextureManager {
	public static RoadTextureManager Instance { get { return Singleton<RoadTextureManager>.Instance; } }
	
	private IList<TextureSwitchController> freeLst;
	private RoadTextureManager(){
		freeLst = new List<TextureSwitchController>();
	}
	
	public TextureSwitchController GetOneController()
	{
		TextureSwitchController controller = null;
		if(freeLst.Count > 0)
		{
			controller = freeLst[0];
			freeLst.RemoveAt(0);
		}
		else
		{
			controller = new TextureSwitchController();
		}
		
		return controller;
		
	}
	
	public void Recycle(TextureSwitchController _controller)
	{
		freeLst.Add(_controller);
	}
}
