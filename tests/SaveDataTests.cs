/*
 * Exercises SaveData directly, without the menus: Fresh points the engine at a new temporary file
 * and loads it, leaving the default state. The tests cover the ranked table, a round trip through
 * a save and an engine reset, the fallback when a stored entry is malformed, and the tie between
 * the last achievement flag and the other nine.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveDataTests {
	static string Fresh() {
		string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Engine.Reset(file);
		SaveData.Load();
		return file;
	}

	[Fact]
	public void AddHiscoreKeepsTenSortedAndReturnsTheRank() {
		Fresh();
		// 40000 ranks at index 2, after 100000 and 50000; the default table's last entry drops
		// off, so ten remain.
		Assert.Equal(2, SaveData.AddHiscore("a", 40000, 300, 5));
		Assert.Equal(new[] { 100000, 50000, 40000, 30000, 10000, 5000, 3000, 2000, 1000, 500 }, SaveData.RankingData.Select(r => r.Hiscore));
		// A score under the tenth entry of 500 returns -1 and leaves the table as it was.
		Assert.Equal(-1, SaveData.AddHiscore("b", 10, 1, 0));
		Assert.Equal(10, SaveData.RankingData.Count);
		Assert.False(SaveData.AchivementFlag[(int)ACHIVEMENTFLAG.TOPSTAR]);
		// Beating the top score returns 0 and sets TOPSTAR.
		Assert.Equal(0, SaveData.AddHiscore("c", 200000, 1, 0));
		Assert.True(SaveData.AchivementFlag[(int)ACHIVEMENTFLAG.TOPSTAR]);
	}

	[Fact]
	public void SaveThenLoadInALaterRunGivesAllBack() {
		string file = Fresh();
		SaveData.AddHiscore("a", 40000, 300, 5);
		SaveData.SetAchivementFlag(ACHIVEMENTFLAG.HEIGHT100);
		SaveData.BGMVolume = 0.3f;
		SaveData.ControllerVX = 0.5f;
		SaveData.ControllerLPF = false;
		SaveData.Langeuge = 1;
		Assert.True(SaveData.Save());

		// Init clears memory before the reset, so every value read back must come from the file;
		// SEVolume was never changed and reads 1.
		SaveData.Init();
		Engine.Reset(file);
		Assert.True(SaveData.Load());
		RankingDataItem item = SaveData.RankingData[2];
		Assert.Equal(("a", 40000, 300, 5), (item.Name, item.Hiscore, item.Height, item.StarGetCount));
		Assert.True(SaveData.AchivementFlag[(int)ACHIVEMENTFLAG.HEIGHT100]);
		Assert.Equal(1, SaveData.AchivementFlag.Count(f => f));
		Assert.Equal((0.3f, 1f, 0.5f, false, 1), (SaveData.BGMVolume, SaveData.SEVolume, SaveData.ControllerVX, SaveData.ControllerLPF, SaveData.Langeuge));
		Assert.NotEqual("non", SaveData.SaveDate);
	}

	[Theory]
	[InlineData("name=sx&score=i12&height=i3")]
	[InlineData("name=sx&score=inot&height=i3&destroyStar=i0")]
	[InlineData("garbage")]
	public void UnreadableDataFallsBackToTheDefaultTable(string entry) {
		Fresh();
		SaveData.BGMVolume = 0.3f;
		SaveData.Save();
		PlayerPrefs.SetString("Hiscore4", entry);
		Assert.False(SaveData.Load());
		Assert.Equal(("Player1", 100000), (SaveData.RankingData[0].Name, SaveData.RankingData[0].Hiscore));
		Assert.Equal(("Player5", 5000), (SaveData.RankingData[4].Name, SaveData.RankingData[4].Hiscore));
		Assert.Equal(1f, SaveData.BGMVolume);
	}

	[Fact]
	public void TheLastFlagIsSetOnlyWhenAllNineAre() {
		// Init clears the flags whatever earlier tests set; flag 9 stays off through flags 0 to 7
		// and comes on only once flag 8 is set.
		SaveData.Init();
		for (int i = 0; i < 9; i++) {
			Assert.False(SaveData.AchivementFlag[9]);
			SaveData.SetAchivementFlag((ACHIVEMENTFLAG)i);
		}
		Assert.True(SaveData.AchivementFlag[9]);
	}
}
