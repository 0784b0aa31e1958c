/*
 * Shows each of the ten achievement stars according to its saved flag, fades in, and returns to
 * the high score screen.
 */
using UnityEngine;

public class MenuAchivement: MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The stars are named AStar1 to AStar10, so index 0 maps to AStar1.
		for (int index=0; index<10; index++) {
			GameObject el = GameObject.Find(string.Format("AStar{0}", index+1));
			el.SetActive(SaveData.AchivementFlag[index]);
		}
		
		zFoxFadeFilter.instance.FadeIn(Color.black, 0.5f);
	}
	
	void Click_Prev() {
		Application.LoadLevel("Menu_HiScore");
	}
}
