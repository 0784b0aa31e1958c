/*
 * Loads the saved data, fills ten score and height label pairs from the ranking table, and marks
 * the stored ranking row in red before fading in; its buttons go to the title or the achievement
 * screen.
 */
using UnityEngine;

public class MenuHiScore: MonoBehaviour {
	// Use this for initialization
	void Start () {
		SaveData.Load();

		for(int index=0; index<10; index++) {
			TextMesh tm_hi = GameObject.Find(string.Format("Label_HiScore{0}", index+1)).GetComponent<TextMesh>();
			tm_hi.text = string.Format("Score {0}", SaveData.RankingData[index].Hiscore);
			TextMesh tm = GameObject.Find(string.Format("Label_Height{0}", index+1)).GetComponent<TextMesh>();
			tm.text = string.Format("Height {0}",SaveData.RankingData[index].Height);

			// Only the row whose zero-based index equals HiscoreRanking turns red, so a value
			// outside 0 to 9 highlights no row.
			if(SaveData.HiscoreRanking == index) {
				tm_hi.color = Color.red;
				tm.color = Color.red;
			}
		}
		
		zFoxFadeFilter.instance.FadeIn(Color.black, 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Click_Title() {
		Application.LoadLevel("Menu_Title");
	}
	
	void Click_Next() {
		Application.LoadLevel("Menu_Achivement");
	}
}
