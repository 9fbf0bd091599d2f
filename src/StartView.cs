/*
 * Minimal start screen that sets the frame rate and opens the challenge mission picker or runs the
 * academy start command.
 */
using UnityEngine;

public class StartView : MonoBehaviour {
	
	void Start () {
		
		Application.targetFrameRate = GameConfig.FRAME_RATE;
		
	}

	public void goChallenge(){
		ChooseMissionView.create ();
	}
	
	public void goAcademy(){
		new StartAcademyCommand ().excute ();
	}
	
}
