/*
 * Plays StageA through text commands and Game.Frames, with the random seed fixed in Play so the
 * layout and counts repeat. Play boots on a fresh file, clicks Play and keeps the Player. OnStage
 * picks children of the object named "Stage" by name. Clear switches all of them off except the
 * height lines, so nothing touches the player unless a test puts it there. Hit then drops one
 * object into the player's path for a single frame, and the asserts read HUD text, Game.Marks
 * counts, positions and the saved ranking.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Start;

public class StageTests {
	Player player;
	string file;

	void Play() {
		// The seed is set before the stage is built, so counts such as 411 stars stay the same
		// from run to run.
		UnityEngine.Random.seed = 7;
		file = Boot();
		Do("click Click_Play");
		player = Find<Player>("Player");
	}

	static GameObject[] OnStage(Func<string, bool> name) {
		// Only direct children of "Stage" count; the parent check keeps root objects out.
		return Engine.Objects.Where(o => name(o.name) && o.transform.parent && o.transform.parent.name == "Stage").ToArray();
	}

	/// <summary>
	/// The HUD reads like "Score 500"; the second word is parsed.
	/// </summary>
	static int Score() { return int.Parse(Text("HUD_ScoreText").Split(' ')[1]); }

	/// <summary>Takes every star, ripple and enemy out of play: the player meets only what a test puts in its way.</summary>
	static void Clear() {
		foreach (GameObject go in OnStage(name => name != "HeightLine")) go.SetActive(false);
	}

	/// <summary>Puts the object where the player will be in the next step, once the player falls (or at once), for one frame.</summary>
	void Hit(GameObject target, bool falling = true) {
		// Waits up to 500 frames for movVy to turn negative, so a star is met while falling; with
		// falling false it places the object at once.
		for (int i = 0; falling && player.movVy >= 0 && i < 500; i++) Game.Frames(1);
		target.SetActive(true);
		// Offsetting by one step of vertical motion puts the target where the next frame's move
		// lands; switching it off afterwards stops a second hit.
		target.transform.position = player.transform.position + new Vector3(0, player.movVy * Engine.step, 0);
		Game.Frames(1);
		target.SetActive(false);
	}

	[Fact]
	public void StageIsBuiltWithHeightLinesAStartRowAndRandomRows() {
		Play();
		Assert.Equal(Enumerable.Range(0, 100).Select(i => (i * 10, (i * 10).ToString())),
			OnStage(name => name == "HeightLine").Select(l => l.transform.FindChild("HeightText")).Select(t => ((int)Math.Round(t.position.y - 0.2f), t.GetComponent<TextMesh>().text)));
		GameObject[] stars = OnStage(name => name.StartsWith("Star"));
		Assert.Equal(411, stars.Length);
		// The start row at y -0.5 holds 11 stars from -2.5 to 2.5 in steps of 0.5; the other 400
		// spread over 200 heights above 0.
		Assert.Equal(Enumerable.Range(0, 11).Select(i => i * 0.5f - 2.5f), stars.Where(s => s.transform.position.y == -0.5f).Select(s => s.transform.position.x));
		Assert.Equal(200, stars.Where(s => s.transform.position.y > 0).Select(s => s.transform.position.y).Distinct().Count());
		Assert.NotEmpty(OnStage(name => name == "Ripple"));
		Assert.NotEmpty(OnStage(name => name == "EnemyA1"));
		// Ripples appear only above 50 and enemies only above 100.
		Assert.All(OnStage(name => name == "Ripple"), r => Assert.True(r.transform.position.y > 50));
		Assert.All(OnStage(name => name == "EnemyA1"), e => Assert.True(e.transform.position.y > 100));
	}

	[Fact]
	public void PlayerBouncesOnTheStartRowAndSteersWithinTheStage() {
		Play();
		Do("frames 60");
		Assert.True(Score() >= 500);
		Assert.Equal(1, Game.Marks("SpeedMark"));
		Assert.Equal(3, Game.Marks("PlayerLife"));
		Do("tilt 1", "frames 100");
		// Full tilt pins the player at the right edge, between 2.5 and 2.7, and rolls the camera
		// to -20 degrees.
		Assert.InRange(player.transform.position.x, 2.5f, 2.7f);
		Assert.Equal(-20, Camera.main.transform.rotation.eulerAngles.z, 1);
		Do("tilt 0", "axis -1", "frames 150");
		Assert.InRange(player.transform.position.x, -2.7f, -2.5f);
		Do("axis 0");
		float x = player.transform.position.x;
		Do("swipe 320");
		// A swipe of 320 moves the player 3.5 units sideways.
		Assert.Equal(x + 3.5f, player.transform.position.x, 2);
	}

	[Fact]
	public void CameraAndDeadLineFollowTheRise() {
		Play();
		Clear();
		// Two ripples hit without waiting for a fall lift the player well up from the start row.
		foreach (GameObject ripple in OnStage(name => name == "Ripple").Take(2)) Hit(ripple, false);
		Do("frames 150");
		Assert.Equal(player.transform.position.y + 2, Camera.main.transform.position.y, 1);
		int heightMax = int.Parse(Text("HUD_HeightText").Split(' ')[3]);
		// The fourth HUD word is the best height; the dead line sits at it rounded down to tens,
		// minus 10: 57 gives 40.
		Assert.Equal(heightMax / 10 * 10 - 10, GameObject.Find("DeadLine").transform.position.y);
	}

	[Fact]
	public void StarsOfThePlayersLastColourPlayTheirBAnimationAtOneAndAHalfScale() {
		Play();
		Do("frames 60");
		Assert.NotEqual(0, player.starType);
		foreach (Star star in OnStage(name => name.StartsWith("Star")).Select(s => s.GetComponent<Star>())) {
			bool highlighted = star.name == "Star" + player.starType;
			Assert.Equal("Base Layer." + star.name + (highlighted ? "B" : "A"), star.GetComponent<Animator>().state);
			Assert.Equal(highlighted ? 1.5f : 1, star.transform.localScale.x);
		}
	}

	[Fact]
	public void AHundredStreaksOnTheCameraStretchAgainstTheRiseAndWrap() {
		Play();
		Do("frames 300");
		Transform camera = Camera.main.transform;
		GameObject[] streaks = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<StarBack>()).ToArray();
		Assert.Equal(100, streaks.Length);
		Assert.All(streaks, s => Assert.Same(camera, s.transform.parent));
		// Each streak's second point points against the player's vertical motion.
		Assert.All(streaks, s => Assert.Equal(-Math.Sign(player.movVy), Math.Sign(s.GetComponent<LineRenderer>().positions[1].y)));
		Assert.All(streaks, s => Assert.InRange(s.transform.position.y - camera.position.y, -8f, 8f));
	}

	[Fact]
	public void FallingBelowTheDeadLineEndsTheRunIntoTheTableAndTheScreenMaySleepAgain() {
		Play();
		Do("frames 60");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Clear();
		// With the stage cleared the player falls; up to 1000 frames are stepped until the scene
		// changes.
		for (int i = 0; i < 1000 && Application.loadedLevelName == "StageA"; i++) Game.Frames(1);
		Assert.Equal("Menu_HiScore", Application.loadedLevelName);
		// The sleep timeout is checked one frame after the table scene loads.
		Game.Frames(1);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		int rank = SaveData.HiscoreRanking;
		RankingDataItem entry = SaveData.RankingData[rank];
		Assert.Equal("noname", entry.Name);
		// Ranks are zero-based and labels start at 1, hence rank + 1.
		Assert.Equal(("Score " + entry.Hiscore, true), (Text("Label_HiScore" + (rank + 1)), Find<TextMesh>("Label_HiScore" + (rank + 1)).color.Equals(Color.red)));
		Engine.Reset(file);
		SaveData.Load();
		Assert.Equal(("noname", entry.Hiscore), (SaveData.RankingData[rank].Name, SaveData.RankingData[rank].Hiscore));
	}

	[Fact]
	public void SameColourChainsSpeedUpAnotherColourResetsAndAStarGoesAfterThreeHits() {
		Play();
		Clear();
		GameObject a = OnStage(name => name == "Star1")[0], b = OnStage(name => name == "Star2")[0];
		Hit(b);
		Hit(a);
		Assert.Equal(1, Game.Marks("SpeedMark"));
		Hit(a);
		Assert.Equal(2, Game.Marks("SpeedMark"));
		// A UnityEngine.Object converts to false once destroyed, so this checks the star is still
		// there after two hits.
		Assert.True(a);
		Hit(a);
		Assert.Equal(3, Game.Marks("SpeedMark"));
		Assert.False(a);
		Hit(b);
		// A star of the other colour breaks the chain back to one mark.
		Assert.Equal(1, Game.Marks("SpeedMark"));
	}

	[Fact]
	public void AnEnemyCostsALifeBelowSpeedFiveAndNoneAtFive() {
		Play();
		Clear();
		GameObject[] enemies = OnStage(name => name == "EnemyA1");
		// At speed 1 an enemy costs a life, 3 down to 2, and is destroyed; four ripples then raise
		// the speed to 5, where the next enemy is still destroyed but costs no life.
		Hit(enemies[0], false);
		Assert.Equal(2, Game.Marks("PlayerLife"));
		Assert.False(enemies[0]);
		foreach (GameObject ripple in OnStage(name => name == "Ripple").Take(4)) Hit(ripple, false);
		Assert.Equal(5, Game.Marks("SpeedMark"));
		Hit(enemies[1], false);
		Assert.Equal(2, Game.Marks("PlayerLife"));
		Assert.False(enemies[1]);
	}
}
