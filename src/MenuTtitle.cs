/*
 * Fades the title in from black over one second, and each button loads the StageA, manual, high
 * score or option scene.
 */
using UnityEngine;

public class MenuTtitle: MonoBehaviour {
	// Use this for initialization
	void Start () {
		zFoxFadeFilter.instance.FadeIn(Color.black, 1);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Click_Play() {
		// Both the title and the high score BGM tracks are stopped before StageA loads.
		zFoxSoundManager.GetInstance("zFoxSoundManager").Stop("BGM", "BGM_Title");
		zFoxSoundManager.GetInstance("zFoxSoundManager").Stop("BGM", "BGM_Hiscore");

		Application.LoadLevel("StageA");
	}
	
	public void Click_Manual() {
		Application.LoadLevel("Menu_Manual");
	}
	public void Click_Hiscore() {
		Application.LoadLevel("Menu_HiScore");
	}
	public void Click_Option() {
		Application.LoadLevel("Menu_Option");
	}
}
