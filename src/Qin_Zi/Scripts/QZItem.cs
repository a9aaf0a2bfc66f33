/*
 * One reel entry whose only behavior is writing its text into DesLab.
 */
using UnityEngine;

public class QZItem : MonoBehaviour {

	public UILabel DesLab;
	
	public void InitItemDec(string info)
	{
		DesLab.SetText(info);
	}
}
