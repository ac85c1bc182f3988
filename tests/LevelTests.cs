/*
 * Each test runs a level scene and checks the countdown, the tutorial pause, Android Escape
 * handling, the animated props or level switching. All input goes through play-script lines, and
 * objects are looked up by name.
 */
using UnityEngine;
using Xunit;

// The level's timer, tutorial, Android key and props, in the example's level scenes.
public class LevelTests : Play {

	[Fact]
	public void TheTimerCountsDownAndRunningOutEndsTheLevel(){
		Begin(1);
		// 61.5 seconds shows as 01:01, in minutes and seconds with the fraction dropped. 0.05
		// seconds runs out within five frames.
		Game.timeLeft = 61.5f;
		Do("frames 1");
		Assert.Equal("01:01", Get<TextMesh>("Timer").text);
		Game.timeLeft = 0.05f;
		Do("frames 5");
		Assert.Equal("00:00", Get<TextMesh>("Timer").text);
		Assert.True(Car.outOfTime);
		Assert.Contains("Out of time", Engine.Drawn);
		Assert.True(Get<AudioSource>("levelFailBGM").isPlaying);
		// Parking after time has run out must not finish the level.
		Game.carParked = true;
		Do("frames 1");
		Assert.False(Game.nextLevel);
	}

	[Fact]
	public void TheTutorialHoldsTheTimeUntilOK(){
		// Begin is skipped because it dismisses the tutorial. Here the OK button must stay up and
		// the clock must hold until OK is clicked.
		Globals.DataHandling.saveDefaultData(false);
		Globals.DataHandling.loadGameSaveData();
		Do("load 1", "frames 1");
		float left = Game.timeLeft;
		Do("frames 10");
		Assert.Equal(left, Game.timeLeft);
		Assert.Contains("[OK]", Engine.Drawn);
		Do("click OK", "frames 10");
		Assert.True(Game.timeLeft < left);
		Assert.False(Find("Tutorial").activeSelf);
	}

	[Fact]
	public void OnAndroidEscapeOpensTheMenuAndThenQuits(){
		Begin(1);
		// Escape does nothing on the desktop platform. On Android the first fresh press pauses,
		// and the second goes to scene 0.
		Do("frames 1 Escape");
		Assert.Equal(1, Time.timeScale);
		Do("platform Android", "frames 1", "frames 1 Escape");
		Assert.Equal(0, Time.timeScale);
		Do("frames 1", "frames 1 Escape");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void TheBarrierWaitsGoesUpWaitsAndComesDown(){
		Begin(1);
		AnimationState idle = Get<Animation>("Barrier")["idle"];
		// The barrier's idle clip is expected to play to its middle, stop there, play on to its
		// end, stop, and start over. The frame counts place each check inside one of these phases.
		Do("frames 79");
		Assert.Equal(1, idle.speed);
		Assert.InRange(idle.normalizedTime, 0.01f, 0.5f);
		Do("frames 40");
		Assert.Equal(0, idle.speed);
		Assert.InRange(idle.normalizedTime, 0.5f, 0.52f);
		Do("frames 60");
		Assert.Equal(1, idle.speed);
		Do("frames 50");
		Assert.Equal(0, idle.speed);
		Assert.True(idle.normalizedTime >= 0.99f);
		Do("frames 40");
		Assert.True(idle.normalizedTime < 0.5f);
	}

	[Fact]
	public void TheBallEmitterSpawnsABallEverySecondAndRemovesEachAfterThree(){
		Begin(1);
		GameObject first = Find("Ball(Clone)");
		// After 120 frames three balls exist. After 60 more the first is gone (a destroyed object
		// tests false) and the count is still three.
		Do("frames 120");
		Assert.Equal(3, Engine.Objects.FindAll(o => o.name == "Ball(Clone)").Count);
		Do("frames 60");
		Assert.False(first);
		Assert.Equal(3, Engine.Objects.FindAll(o => o.name == "Ball(Clone)").Count);
	}

	[Fact]
	public void TheShortcutAndPageUpPageDownAndRChangeTheLevel(){
		Begin(1);
		// The shortcut removes the flag within 90 frames, but level 2 loads only some frames
		// later.
		Do("enter Car Shortcut", "frames 90");
		Assert.Null(Find("Flag"));
		Assert.Equal(1, Application.loadedLevel);
		Do("frames 20");
		Assert.Equal(2, Application.loadedLevel);
		Do("load 1", "frames 1 PageUp");
		Assert.Equal(2, Application.loadedLevel);
		Do("load 1", "frames 1 PageDown");
		Assert.Equal(0, Application.loadedLevel);
		Do("load 1");
		GameObject game = Find("Game");
		// R reloads the current level: the old Game object is destroyed and the level index stays
		// 1.
		Do("frames 1 R");
		Assert.False(game);
		Assert.Equal(1, Application.loadedLevel);
	}
}
