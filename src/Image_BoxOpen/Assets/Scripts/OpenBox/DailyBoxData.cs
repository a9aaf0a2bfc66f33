/*
 * Holds the free daily box model and the star daily box model, each created on first access, so
 * that views reading them through this singleton share one instance.
 */
using UnityEngine;

public class DailyBoxData {
	
	private DailyBoxFree curDailyBoxFree;
	private DailyBoxStar curDailyBoxStar;

	private DailyBoxData(){}

	public DailyBoxFree CurDailyBoxFree{
		get{
			if(curDailyBoxFree == null){
				curDailyBoxFree = new DailyBoxFree();
			}
			return curDailyBoxFree;
		}
	}
	public DailyBoxStar CurDailyBoxStar{
		get{
			if(curDailyBoxStar == null){
				curDailyBoxStar = new DailyBoxStar();
			}
			return curDailyBoxStar;
		}
	}
}
