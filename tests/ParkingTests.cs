/*
 * These tests check the trailer pickup and the parking spots in level scenes. They cover when the
 * guide attaches, which spot the arrow points to, and which placements, speeds and turns count as
 * parked.
 */
using UnityEngine;
using Xunit;

// The trailer and the parking spots, in the example's level scenes.
public class ParkingTests : Play {

	[Fact]
	public void TheTrailerSlidesOntoTheHookHidesItsFeetAndMovesTheObjectiveOn(){
		Begin(2);
		// Within a frame of the truck reaching the trailer, the guide turns kinematic and the feet
		// hide. 130 frames later the guide sits on the hook as its child, and the objective moves
		// to the trailer spot.
		Do("put Car 0 0 -30", "frames 1");
		Assert.True(Get<Rigidbody>("Guide").isKinematic);
		Assert.False(Find("Feet").activeSelf);
		Do("frames 130");
		Transform guide = Find("Guide").transform;
		Assert.Equal("Hook", guide.parent.name);
		Assert.True(Vector3.Distance(guide.position, Find("Hook").transform.position) < 0.001f);
		Assert.False(Find("Pickup").activeSelf);
		Assert.True(Find("TrailerSpot").activeSelf);
		Assert.Equal("TruckSpot", Get<Arrow>("Arrow").target.name);
		// Once hooked, the trailer follows the truck, here to x 5.
		Do("put Car 5 0 0");
		Assert.Equal(5, Find("Trailer").transform.position.x, 3);
	}

	[Fact]
	public void TheWaypointTakesOnlyAStillStraightCarFullyInsideThenLeadsToTheFinalSpot(){
		Begin(1);
		Do("frames 1");
		Transform arrow = Find("Arrow").transform, waypoint = Find("Waypoint").transform;
		Assert.True(Vector3.Angle(arrow.forward, waypoint.position - arrow.position) < 0.01f);
		// Each failing try breaks one condition: moving at 0.2, turned by 25, or placed at z 34
		// and so not fully inside. Only the still, straight car at z 30 opens the final spot.
		Do("put Car 0 0 30", "speed Car 0 0 0.2", "frames 2");
		Assert.False(Find("FinalSpot").activeSelf);
		Do("speed Car 0 0 0", "put Car 0 0 30 0 25 0", "frames 2");
		Assert.False(Find("FinalSpot").activeSelf);
		Do("put Car 0 0 34 0 0 0", "frames 2");
		Assert.False(Find("FinalSpot").activeSelf);
		Do("put Car 0 0 30", "frames 1");
		Assert.True(Find("FinalSpot").activeSelf);
		Assert.Equal("FinalSpot", Get<Arrow>("Arrow").target.name);
		// 51 frames after the arrow switches to the final spot, the waypoint is removed.
		Do("frames 51");
		Assert.Null(Find("Waypoint"));
	}

	[Fact]
	public void TheFinalSpotCompletesTheLevelWithStarsScoreAndSave(){
		Begin(1);
		Game.timeLeft = 75;
		// A turn of 350 counts as straight, but 75 does not. With 75 seconds left, the level gives
		// 2 stars and score 149, saved under lvl1 and scr1.
		Do("put Car 0 0 30", "frames 1", "put Car 0 0 60 0 75 0", "frames 2");
		Assert.False(Game.carParked);
		Do("put Car 0 0 60 0 0 0", "speed Car 0 0 1", "frames 2");
		Assert.False(Game.carParked);
		Do("speed Car 0 0 0", "put Car 0 0 60 0 350 0", "frames 2");
		Assert.True(Game.nextLevel);
		Assert.Contains("Level complete: 2 stars, score " + Game.Score + ", time " + Game.LevelTime, Engine.Drawn);
		Assert.Equal(149, Game.Score);
		Assert.Equal(2, PlayerPrefs.GetInt("lvl1"));
		Assert.Equal(149, PlayerPrefs.GetInt("scr1"));
		Assert.True(Get<AudioSource>("levelWinBGM").isPlaying);
		Do("click Next");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void TheTrailerSpotTakesFourStillSensorsAndTheTruckSpotItsTrigger(){
		Begin(2);
		HookUp();
		Do("put Car 20 0 3", "frames 2");
		Assert.False(Game.trailerParked);
		// Four sensors inside is not enough while the trailer moves. trailerParked alone does not
		// clear the level: the truck must enter its spot, which removes the marker, and nextLevel
		// is set on the following frame.
		Do("put Car 20 0 0", "speed Trailer 0 0 1", "frames 2");
		Assert.False(Game.trailerParked);
		Do("speed Trailer 0 0 0", "frames 2");
		Assert.True(Game.trailerParked);
		Assert.False(Game.nextLevel);
		Do("enter Car TruckSpot");
		Assert.Null(Find("Marker"));
		Do("frames 1");
		Assert.True(Game.nextLevel);
	}
}
