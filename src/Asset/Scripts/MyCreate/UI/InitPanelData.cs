/*
 * Shared init-panel state: a list of registered UIPlayTween components that are enabled or
 * disabled together, and EnterLevel. InitPanelLogic sets EnterLevel true on normal character-panel
 * entry, and false for endless mode or when the init panel is re-enabled.
 */
using System.Collections.Generic;

public class InitPanelData
{
	IList<UIPlayTween> forceColseTweenLst;
	
	private InitPanelData()
	{
		if(null==forceColseTweenLst)
		{
			forceColseTweenLst=new List<UIPlayTween>();
		}
	
	}
	
	public void RegistTween(UIPlayTween _playTween)
	{
		forceColseTweenLst.Add(_playTween);
	}
	
	public void OpenTween()
	{
		for(int i=0;i<forceColseTweenLst.Count;i++)
		{
			forceColseTweenLst[i].enabled=true;
		}
	}
	
	public void DisableTween()
	{
		for(int i=0;i<forceColseTweenLst.Count;i++)
		{
			forceColseTweenLst[i].enabled=false;
		}
	}
	
	public bool EnterLevel;
}
