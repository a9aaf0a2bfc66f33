/*
 * Stores an index, a chapter ID and a BOX_TYPE through plain properties; ToString prints the three
 * values tab-separated in that order.
 */
using UnityEngine;

public class DailyBox {

	private int _index;
	private int _chapterID;
	private BOX_TYPE _boxType;
	
	public int Index
	{
		get{return _index;}
		set{ _index = value;}
	}

	public int ChapterID
	{
		get{return _chapterID;}
		set{ _chapterID = value;}
	}

	public BOX_TYPE BoxType
	{
		get{return _boxType;}
		set{ _boxType = value;}
	}
	
	public override string ToString ()
	{
		return Index + "\t" + ChapterID + "\t" + BoxType;
	}
}
