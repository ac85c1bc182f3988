/*
 * Each test drives the GUI and touch buttons of a level scene and checks pausing, link opening,
 * restarts, the damage readout, or how touches and keys reach the car. GUI buttons are clicked by
 * label and report true once. A touch starts with phase Began and turns Stationary on later
 * frames, which separates the held driving buttons from the ones that act once.
 */
using UnityEngine;
using Xunit;

// The menu and the on-screen buttons, through the example's scenes.
public class MenuAndControlsTests : Play {

	[Fact]
	public void TheMenuPausesContinuesOpensTheLinksRestartsAndQuits(){
		Begin(1);
		Do("click Menu", "frames 1");
		Assert.Contains("[Continue]", Engine.Drawn);
		Assert.Equal(0, Time.timeScale);
		Do("click Continue", "frames 1");
		Assert.Contains("[Menu]", Engine.Drawn);
		Assert.Equal(1, Time.timeScale);
		Game.Platform = Game.Platforms.Amazon;
		// Do returns all printed text, so both link lines are checked in one output. The Amazon
		// platform selects its store link.
		string urls = Do("click Menu", "frames 1", "click More Games", "click More Apps");
		Assert.Contains("open url: http://m.games.example/", urls);
		Assert.Contains("open url: amzn://apps/android?s=Example%20Games", urls);
		GameObject before = Find("Game");
		// Restart loads a fresh level 1, destroying the old Game and showing the tutorial OK
		// again.
		Do("click Restart", "frames 1");
		Assert.False(before);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("[OK]", Engine.Drawn);
		Do("click OK", "click Menu", "frames 1", "click Quit");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void TheDamageLabelShowsTheBumpsTaken(){
		Begin(1);
		// Two bumps show 40%, so each bump counts 20%.
		Do("hit Car Cone", "hit Car Wall", "frames 1");
		Assert.Contains("Damage 40%", Engine.Drawn);
	}

	[Fact]
	public void GasBrakeAndTurnButtonsDriveTheCar(){
		Begin(1);
		// On the 800 by 480 screen, x 720 is gas and x 600 is brake, which from standstill gives
		// reverse torque -20. X 80 steers left and x 200 steers right.
		Do("touch 720 72");
		Assert.Equal(20, Car.frontLeft.motorTorque, 3);
		Do("touch 600 72");
		Assert.Equal(-20, Car.frontLeft.motorTorque, 3);
		Do("touch 80 72 5");
		Assert.True(Car.WheelAngle < 0);
		Do("touch 200 72 20");
		Assert.True(Car.WheelAngle > 0);
	}

	[Fact]
	public void CameraAndMuteButtonsActOnTheFirstFrameOfATouch(){
		Begin(1);
		// Although the touch lasts several frames, the view moves only one step, to CamLeft, and
		// mute turns on once rather than toggling back.
		Do("touch 720 408 5");
		Assert.Equal("CamLeft", Get<SmoothFollow>("MainCamera").target.name);
		Do("touch 80 408 5");
		Assert.True(Globals.muted);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void WaterCrashesHidesTheButtonsAndBlocksPauseAndCompletion(){
		Begin(1);
		Do("enter Car Water", "frames 1");
		Assert.True(Car.crashed);
		Assert.Contains("Crashed", Engine.Drawn);
		foreach(string button in new[] { "Gas", "Brake", "Left", "Right", "Cam", "Mute" }){
			Assert.False(Find(button).activeSelf);
		}
		// After a crash, Escape no longer pauses on Android and parking no longer completes the
		// level.
		Do("platform Android", "frames 1 Escape");
		Assert.Equal(1, Time.timeScale);
		Game.carParked = true;
		Do("frames 1");
		Assert.False(Game.nextLevel);
	}

	[Fact]
	public void InEdyModeTheKeysDriveTheCarControl(){
		// Level 3 uses CarControl. W gives gear 1 and motor 1, and A gives steer -1 with a brake
		// input of 0.1.
		Begin(3);
		Do("frames 2 W");
		CarControl control = Get<CarControl>("Car");
		Assert.Equal(1, control.gearInput);
		Assert.Equal(1, control.motorInput);
		Do("frames 1 A");
		Assert.Equal(-1, control.steerInput);
		Assert.Equal(0.1f, control.brakeInput);
	}

	[Fact]
	public void LostCargoKeepsTheLevelFromClearing(){
		Begin(2);
		HookUp();
		// Cargo knocked loose keeps the marker and blocks completion, even with the truck in its
		// spot.
		Do("hit Cargo Wall", "put Car 20 0 0", "enter Car TruckSpot", "frames 2");
		Assert.True(Car.lostObj);
		Assert.NotNull(Engine.Find("Marker"));
		Assert.False(Game.nextLevel);
	}

	[Fact]
	public void GaragesReportTheTruckAndTheTrailerOnlyWhenAllTheirSensorsAreIn(){
		Begin(3);
		HookUp();
		// At z 3 not all garage sensors are inside, and neither vehicle counts as parked. At z 0
		// all are inside and the level clears.
		Do("put Car 20 0 3", "frames 2");
		Assert.False(Game.trailerParked);
		Assert.False(Game.carParked);
		Do("put Car 20 0 0", "frames 2");
		Assert.True(Game.trailerParked);
		Assert.True(Game.nextLevel);
	}
}
