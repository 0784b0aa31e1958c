/*
 * Fades the manual screen in from black and returns to the title scene when clicked.
 */
using UnityEngine;

public class MenuManual: MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		zFoxFadeFilter.instance.FadeIn(Color.black, 0.5f);
	}
	
	void Click_GoTitle() {
		Application.LoadLevel("Menu_Title");
	}
}
