/*
 * Loads the saved settings in Start, applies the stored BGM and SE volumes, shows the save date
 * and the LPF button label, then sets inited and fades in. Slider callbacks read and write the
 * volumes and ControllerVX in SaveData, and the LPF button toggles ControllerLPF. Save data reset
 * slides both forms sideways to show a confirmation, where Yes clears the data and reloads this
 * scene and No slides the forms back. Leaving for the title saves the settings first.
 */
using UnityEngine;

public class MenuOption: MonoBehaviour {
	GameObject goOption;
	GameObject goYesNo;
	/// <summary>
	/// Stays false until Start finishes, so a drag before then updates SaveData without changing
	/// the sound manager's volume.
	/// </summary>
	bool inited = false;

	void Start () {
		SaveData.Load();
		zFoxSoundManager.GetInstance("zFoxSoundManager").SetVolume("BGM", SaveData.BGMVolume);
		zFoxSoundManager.GetInstance("zFoxSoundManager").SetVolume("SE", SaveData.SEVolume);


		TextMesh tm = GameObject.Find("Label_SaveDataDate").GetComponent<TextMesh>();
		tm.text = SaveData.SaveDate;

		
		MenuObject_Button mobj_lpf;
		GameObject goFormA = GameObject.Find("MenuFormA");
		mobj_lpf = MenuObject_Button.FindMessage(goFormA, "Click_LPF");
		mobj_lpf.SetLabelText(SaveData.ControllerLPF? "LPF(on)": "LPF(off)");
		
		inited = true;
		zFoxFadeFilter.instance.FadeIn(Color.black, 0.5f);
	}
	
	/// <summary>
	/// Puts each slider's cursor x at its saved value, and leaves any slider not labelled BGM, SE
	/// or LPF where it is.
	/// </summary>
	void Slidebar_Init(MenuObject_Slidebar slidebar) {
		if (slidebar.label == "BGM") slidebar.SetPosition(new Vector2(SaveData.BGMVolume, 0));
		if (slidebar.label == "SE") slidebar.SetPosition(new Vector2(SaveData.SEVolume, 0));
		if (slidebar.label == "LPF") slidebar.SetPosition(new Vector2(SaveData.ControllerVX, 0));
	}
	
	void Slidebar_Drag(MenuObject_Slidebar slidebar) {
		if (slidebar.label == "BGM")  {
			SaveData.BGMVolume = slidebar.curosorPosition.x;
			if(inited) zFoxSoundManager.GetInstance("zFoxSoundManager").SetVolume("BGM", SaveData.BGMVolume);
		}
		if (slidebar.label == "SE")  {
			SaveData.SEVolume = slidebar.curosorPosition.x;
			if(inited) zFoxSoundManager.GetInstance("zFoxSoundManager").SetVolume("SE", SaveData.SEVolume);
		}
		if (slidebar.label == "LPF")  {
			// The LPF slider stores ControllerVX rather than a volume, so nothing is sent to the
			// sound manager.
			SaveData.ControllerVX = slidebar.curosorPosition.x;
		}
		Debug.Log(string.Format("{0}:{1}",slidebar.label, slidebar.curosorPosition));
	}
	
	void Click_LPF(MenuObject_Button button) {
		// Flips the flag, so each click alternates between on and off and the label text follows
		// it.
		SaveData.ControllerLPF = SaveData.ControllerLPF? false: true;
		button.SetLabelText(SaveData.ControllerLPF? "LPF(on)": "LPF(off)");
	}

	void Click_BGMPlay() {
		zFoxSoundManager.GetInstance("zFoxSoundManager").Play("BGM", "BGM_GameA", false);
	}
	void Click_SEPlay() {
		zFoxSoundManager.GetInstance("zFoxSoundManager").Play("SE", "SE_0", false);
	}
	
	void Click_SaveDataReset() {
		GameObject goFormA = GameObject.Find("MenuFormA");
		GameObject goFormB = GameObject.Find("MenuFormB");
		// Both forms move 15 units left together; Click_No moves them 15 right, so the two amounts
		// must match for the forms to return to their starting place.
		goFormA.transform.Translate(-15,0,0);
		goFormB.transform.Translate(-15,0,0);
	}
	
	void Click_Yes() {
		SaveData.ClearAndReset();
		// Reloading the current scene runs Start again, so the labels and sliders show the reset
		// values.
		Application.LoadLevel(Application.loadedLevelName);
	}

	void Click_No() {
		GameObject goFormA = GameObject.Find("MenuFormA");
		GameObject goFormB = GameObject.Find("MenuFormB");
		goFormA.transform.Translate(+15,0,0);
		goFormB.transform.Translate(+15,0,0);
	}

	void Click_Title() {
		// Slider and LPF changes go into SaveData as they happen and are saved here, before the
		// scene changes.
		SaveData.Save();
		zFoxSoundManager.GetInstance("zFoxSoundManager").Stop("BGM", "BGM_GameA");
		Application.LoadLevel("Menu_Title");
	}
}
