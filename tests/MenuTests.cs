/*
 * Drives the menu scenes end to end through the Start helpers: each test boots on a save file of
 * its own, sends text commands through Do (clicks, drags, frame steps) and checks scene names,
 * label text, slider positions, fade alpha and the sound manager's AudioSource children. Tests
 * about persistence boot once to get a file path, change and save settings, then boot again on
 * that same path so the second run reads what the first one wrote.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Start;

public class MenuTests {
	/// <summary>
	/// The cursor x is compared straight with volumes elsewhere, so a fresh save reads 1 and "drag
	/// BGM 0.3" reads 0.3.
	/// </summary>
	static float Slider(string label) { return Find<MenuObject_Slidebar>("Slidebar_" + label).curosorPosition.x; }

	[Fact]
	public void BootPreloadsTheSoundsAtTheSavedVolumesThenShowsTheTitle() {
		// The first boot only supplies a file; the volumes are saved into it so the second boot
		// preloads with them.
		string file = Boot();
		SaveData.BGMVolume = 0.25f;
		SaveData.SEVolume = 0.5f;
		SaveData.Save();
		Boot(file);
		Assert.Equal("Menu_Title", Application.loadedLevelName);
		Assert.Equal("Sound/", zFoxSoundManager.GetInstance("zFoxSoundManager").SoundFolder);
		// Each entry is clip name, a space, then volume: the five BGM clips carry the BGM volume
		// and the five SE clips the SE volume, in child order.
		Assert.Equal(new[] { "BGM_Logo 0.25", "BGM_Title 0.25", "BGM_GameA 0.25", "BGM_GameB 0.25", "BGM_Hiscore 0.25", "SE_0 0.5", "SE_1 0.5", "SE_2 0.5", "SE_3 0.5", "SE_Player_Jump 0.5" },
			GameObject.Find("zFoxSoundManager").GetComponentsInChildren<AudioSource>().Select(a => a.clip.name + " " + a.volume));
	}

	[Fact]
	public void TitleFadesInAndItsButtonsLoadTheirScenes() {
		Boot();
		// Just after boot the filter is nearly opaque (0.98 to three places); 50 frames later it
		// is fully clear.
		Assert.Equal(0.98f, zFoxFadeFilter.instance.color.a, 3);
		Do("frames 50");
		Assert.Equal(0, zFoxFadeFilter.instance.color.a);
		// A fresh boot per button makes every click start from the title scene.
		foreach (var (button, scene) in new[] { ("Click_Manual", "Menu_Manual"), ("Click_Hiscore", "Menu_HiScore"), ("Click_Option", "Menu_Option") }) {
			Boot();
			Do("click " + button);
			Assert.Equal(scene, Application.loadedLevelName);
		}
		Boot();
		// Both title and high-score music are left running so the check after Play shows that
		// starting the stage stops either one.
		zFoxSoundManager.GetInstance("zFoxSoundManager").Play("BGM", "BGM_Title", true);
		zFoxSoundManager.GetInstance("zFoxSoundManager").Play("BGM", "BGM_Hiscore", false);
		Do("click Click_Play");
		Assert.Equal("StageA", Application.loadedLevelName);
		Assert.False(Sound("BGM_Title").isPlaying || Sound("BGM_Hiscore").isPlaying);
	}

	[Fact]
	public void ManualFadesInAndGoesBackToTheTitle() {
		Boot();
		// Sixty frames let the title fade end; the manual's filter then reads 0.96 right after the
		// click, showing it runs a fade of its own.
		Do("frames 60", "click Click_Manual");
		Assert.Equal(0.96f, zFoxFadeFilter.instance.color.a, 3);
		Do("click Click_GoTitle");
		Assert.Equal("Menu_Title", Application.loadedLevelName);
	}

	[Fact]
	public void HighScoreTableShowsTheTenRanksWithTheNewOneInRed() {
		Boot();
		// 20000 goes in at zero-based index 3, below 100000, 50000 and 30000, so the table shows
		// it in the row labelled 4 and 500 stays in row 10.
		Assert.Equal(3, SaveData.AddHiscore("noname", 20000, 123, 0));
		Do("click Click_Hiscore");
		Assert.Equal(("Score 100000", "Height 1000"), (Text("Label_HiScore1"), Text("Label_Height1")));
		Assert.Equal(("Score 20000", "Height 123"), (Text("Label_HiScore4"), Text("Label_Height4")));
		Assert.Equal(("Score 500", "Height 100"), (Text("Label_HiScore10"), Text("Label_Height10")));
		// The row number is the label name's last character minus '0', so the two red objects are
		// the score and height labels of row 4.
		Assert.Equal(new[] { 4, 4 }, Engine.Objects.Where(o => o.GetComponent<TextMesh>() && o.GetComponent<TextMesh>().color.Equals(Color.red)).Select(o => o.name.Last() - '0'));
		Do("click Click_Next");
		Assert.Equal("Menu_Achivement", Application.loadedLevelName);
		Do("click Click_Prev", "click Click_Title");
		Assert.Equal("Menu_Title", Application.loadedLevelName);
	}

	[Fact]
	public void AchievementStarsFollowTheSavedFlags() {
		Boot();
		SaveData.SetAchivementFlag(ACHIVEMENTFLAG.HEIGHT30);
		SaveData.SetAchivementFlag(ACHIVEMENTFLAG.SPEEDSTAR);
		SaveData.Save();
		Do("click Click_Hiscore", "click Click_Next");
		// Only stars 1 and 6 are active, which places HEIGHT30 and SPEEDSTAR at those positions.
		Assert.Equal(new[] { 1, 6 }, Enumerable.Range(1, 10).Where(i => Engine.Objects.Single(o => o.name == "AStar" + i).activeSelf));
		Do("click Click_Prev");
		Assert.Equal("Menu_HiScore", Application.loadedLevelName);
	}

	[Fact]
	public void OptionsStartAtTheSavedValuesChangeThemAndKeepThemForTheNextRun() {
		string file = Boot();
		Do("click Click_Option");
		// A fresh save shows the date as "non" and every slider at 1.
		Assert.Equal(("non", 1f, 1f, 1f), (Text("Label_SaveDataDate"), Slider("BGM"), Slider("SE"), Slider("LPF")));
		Do("drag BGM 0.3", "drag SE 0.6", "drag LPF 0.5", "click Click_BGMPlay", "click Click_SEPlay");
		// Each volume drag applies to the matching sources at once, and each play button starts
		// its sample.
		Assert.Equal((0.3f, true, 0.6f, true), (Sound("BGM_GameA").volume, Sound("BGM_GameA").isPlaying, Sound("SE_0").volume, Sound("SE_0").isPlaying));
		Do("click Click_Title");
		Assert.Equal("Menu_Title", Application.loadedLevelName);
		Assert.False(Sound("BGM_GameA").isPlaying);

		Boot(file);
		Do("click Click_Option");
		// A date in place of "non" shows that leaving the options wrote the save.
		Assert.NotEqual("non", Text("Label_SaveDataDate"));
		Assert.Equal((0.3f, 0.6f, 0.5f), (Slider("BGM"), Slider("SE"), Slider("LPF")));
		// The LPF slider's value is stored as ControllerVX.
		Assert.Equal(0.5f, SaveData.ControllerVX);
	}

	[Fact]
	public void SaveDataResetSlidesToYesOrNoAndYesBringsTheDefaultsBack() {
		string file = Boot();
		Do("click Click_Option", "drag BGM 0.3", "click Click_Title", "click Click_Option", "click Click_SaveDataReset");
		// Asking to reset slides both forms 15 to the left, bringing form B to the centre; No
		// slides them back.
		Assert.Equal((-15f, 0f), (GameObject.Find("MenuFormA").transform.position.x, GameObject.Find("MenuFormB").transform.position.x));
		Do("click Click_No");
		Assert.Equal((0f, 15f), (GameObject.Find("MenuFormA").transform.position.x, GameObject.Find("MenuFormB").transform.position.x));
		// Declining the reset keeps the volume saved earlier.
		Assert.Equal(0.3f, Slider("BGM"));
		Do("click Click_SaveDataReset", "click Click_Yes");
		// Yes reloads the options scene with the defaults, so the slider is back at 1 and form A
		// is centred.
		Assert.Equal(("Menu_Option", 1f, 0f), (Application.loadedLevelName, Slider("BGM"), GameObject.Find("MenuFormA").transform.position.x));
		// Reloading the same file shows the defaults were written, not only shown.
		Engine.Reset(file);
		Assert.True(SaveData.Load());
		Assert.Equal(1f, SaveData.BGMVolume);
	}

	[Fact]
	public void LpfButtonTogglesTheSettingAndItsLabel() {
		Boot();
		Do("click Click_Option");
		// The label follows the flag: true reads "LPF(on)", and each click flips both.
		Assert.Equal("LPF(on)", Text("Click_LPF"));
		Do("click Click_LPF");
		Assert.Equal(("LPF(off)", false), (Text("Click_LPF"), SaveData.ControllerLPF));
		Do("click Click_LPF");
		Assert.Equal(("LPF(on)", true), (Text("Click_LPF"), SaveData.ControllerLPF));
	}
}
