/*
 * These tests call Globals.DataHandling directly on the in-memory PlayerPrefs that Play's
 * constructor empties. They check when defaults are written, that loading happens once per run,
 * and which level results overwrite saved ones.
 */
using UnityEngine;
using Xunit;

// Globals.DataHandling as the main menu and Game call it, kept in the stand-in's PlayerPrefs.
public class SaveDataTests : Play {

	[Fact]
	public void DefaultsAreWrittenOnceAndAgainAfterAWipe(){
		// The first call writes the defaults and sets new to 1. A second call with false leaves
		// progress alone, while true wipes it and writes the defaults again.
		Globals.DataHandling.saveDefaultData(false);
		Assert.Equal(1, PlayerPrefs.GetInt("new"));
		PlayerPrefs.SetInt("lvl1", 3);
		Globals.DataHandling.saveDefaultData(false);
		Assert.Equal(3, PlayerPrefs.GetInt("lvl1"));
		PlayerPrefs.SetInt("scr", 7);
		Globals.DataHandling.saveDefaultData(true);
		Assert.Equal(0, PlayerPrefs.GetInt("lvl1"));
		Assert.Equal(1, PlayerPrefs.GetInt("new"));
	}

	[Fact]
	public void LoadReadsTheSavedProgressOnlyOnce(){
		PlayerPrefs.SetInt("lvl1", 2);
		PlayerPrefs.SetInt("scr1", 50);
		PlayerPrefs.SetInt("scr", 50);
		Globals.DataHandling.loadGameSaveData();
		Assert.Equal(2, Globals.levelStars[0]);
		Assert.Equal(50, Globals.levelScores[0]);
		Assert.Equal(50, Globals.gameScore);
		// isSaveDataLoaded stays set after the first load, so a later change in PlayerPrefs is not
		// picked up.
		PlayerPrefs.SetInt("lvl1", 3);
		Globals.DataHandling.loadGameSaveData();
		Assert.Equal(2, Globals.levelStars[0]);
	}

	[Fact]
	public void OnlyABetterStarCountOrScoreIsSavedAndTheTotalIsRecomputed(){
		Globals.DataHandling.saveDefaultData(false);
		Globals.DataHandling.loadGameSaveData();
		Globals.DataHandling.saveLevelData(1, 2, 100);
		// A worse result keeps 2 stars and 100. Three stars with 80 raise the stars only, and the
		// total scr equals the single saved level score of 100.
		Globals.DataHandling.saveLevelData(1, 1, 50);
		Assert.Equal(2, PlayerPrefs.GetInt("lvl1"));
		Assert.Equal(100, PlayerPrefs.GetInt("scr1"));
		Globals.DataHandling.saveLevelData(1, 3, 80);
		Assert.Equal(3, PlayerPrefs.GetInt("lvl1"));
		Assert.Equal(100, PlayerPrefs.GetInt("scr1"));
		Assert.Equal(100, PlayerPrefs.GetInt("scr"));
	}

	[Fact]
	public void LevelsOutOfRangeAndTheUnlockAfterTheLastLevelAreIgnored(){
		Globals.DataHandling.saveDefaultData(false);
		Globals.DataHandling.loadGameSaveData();
		PlayerPrefs.SetInt("lvl2", -1);
		// The level 0 and level 2 calls leave lvl0 and lvl2 as they were, while level 1 records
		// its single star.
		Globals.DataHandling.saveLevelData(0, 3, 10);
		Globals.DataHandling.saveLevelData(2, 3, 10);
		Globals.DataHandling.saveLevelData(1, 1, 10);
		Assert.Equal(0, PlayerPrefs.GetInt("lvl0"));
		Assert.Equal(-1, PlayerPrefs.GetInt("lvl2"));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl1"));
	}

	[Fact]
	public void SavingBeforeTheDataIsLoadedWritesTheStarsOnly(){
		// Without a load first, the stars are written but scr1 stays 0.
		Globals.DataHandling.saveLevelData(1, 2, 100);
		Assert.Equal(2, PlayerPrefs.GetInt("lvl1"));
		Assert.Equal(0, PlayerPrefs.GetInt("scr1"));
	}
}
