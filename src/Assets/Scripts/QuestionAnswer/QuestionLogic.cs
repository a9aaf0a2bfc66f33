/*
 * Holds one shared flag that marks whether the reward box animation is playing.
 */
using UnityEngine;

public class QuestionLogic {
	private QuestionLogic(){
	
	}

	public bool BoxAnimPlaying = false;
}
