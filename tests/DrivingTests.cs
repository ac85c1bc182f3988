/*
 * Each test drives a level scene through play-script lines and then checks the truck's wheel
 * colliders, lights, camera target, audio and crash state. A test loads a level with Begin, feeds
 * keys, speeds, placements and collisions through Do, and reads components back by object name.
 * Keys are sampled once per frame, so a key meant as a fresh press is preceded by an empty frame.
 */
using UnityEngine;
using Xunit;

// The truck, its wheels, lights, cameras and sounds, in the example's level scenes.
public class DrivingTests : Play {

	[Fact]
	public void KeysDriveBrakeReverseAutoBrakeAndHoldOnC(){
		Begin(1);
		Light brakeLight = Get<Light>("BrakeLightL");
		Do("frames 1 W");
		Assert.Equal(20, Car.rearRLeft.motorTorque, 3);
		Assert.Equal(0, Car.rearRLeft.brakeTorque);
		// With forward speed and S held, the brake is 30 and the brake light is on. W gives the
		// same brake while rolling backwards at -2, and S becomes reverse torque -20 only at
		// standstill.
		Do("speed Car 0 0 2", "frames 1 S");
		Assert.Equal(30, Car.rearRLeft.brakeTorque, 3);
		Assert.Equal(0, Car.rearRLeft.motorTorque);
		Assert.True(brakeLight.enabled);
		Do("speed Car 0 0 -2", "frames 1 W");
		Assert.Equal(30, Car.rearRLeft.brakeTorque, 3);
		Do("speed Car 0 0 0", "frames 1 S");
		Assert.Equal(-20, Car.rearRLeft.motorTorque, 3);
		Assert.False(brakeLight.enabled);
		// With no key held the test expects an automatic brake torque of 10. C together with W
		// gives a full hold of 100 with no drive.
		Do("frames 1");
		Assert.Equal(10, Car.rearRLeft.brakeTorque, 3);
		Do("frames 1 C W");
		Assert.Equal(100, Car.rearRLeft.brakeTorque);
		Assert.Equal(0, Car.rearRLeft.motorTorque);
	}

	[Fact]
	public void SteeringRampsAtTheCurvesTurnSpeedStopsAtMaxAngleAndRecentres(){
		Begin(1);
		// Ten frames of D reach 12 degrees, which is 1.2 per frame. Forty frames in all hit the 30
		// degree limit, and thirty free frames bring the angle back to 0.
		Do("frames 10 D");
		Assert.Equal(12, Car.WheelAngle, 3);
		Do("frames 30 D");
		Assert.Equal(30, Car.frontRight.steerAngle);
		Do("frames 30");
		Assert.Equal(0, Car.WheelAngle);
	}

	[Fact]
	public void WheelsFollowTheirCollidersSteerAndSpin(){
		Begin(1);
		// Setting rpm directly lets the test check the wheel mesh's spin about x alongside its 12
		// degree steer about y.
		Car.frontLeft.rpm = 60;
		Do("frames 10 D");
		Transform wheel = Find("FrontLeftWheel").transform;
		Assert.True(Vector3.Distance(Car.frontLeft.transform.position, wheel.position) < 0.001f);
		Assert.Equal(12, wheel.rotation.eulerAngles.y, 2);
		Assert.Equal(64.8f, wheel.rotation.eulerAngles.x, 2);
	}

	[Fact]
	public void CameraViewsCycleOnCTakeTheNumberKeysAndTurnToTheTrailer(){
		Begin(1);
		SmoothFollow follow = Get<SmoothFollow>("MainCamera");
		Do("frames 1 C");
		Assert.Equal("CamLeft", follow.target.name);
		// The empty frame releases C, so GetKeyDown sees the next C as a new press. Holding C
		// across frames would cycle the view only once.
		Do("frames 1", "frames 1 C");
		Assert.Equal("CamRear", follow.target.name);
		Do("frames 1", "frames 1 C");
		Assert.Equal("CamMain", follow.target.name);
		Do("frames 1 Alpha3");
		Assert.Equal("CamRear", follow.target.name);
		Do("frames 1 Alpha2");
		Assert.Equal("CamLeft", follow.target.name);
		// After level 2 loads and the trailer is hooked, the same keys choose from the trailer
		// camera set.
		Do("load 2");
		HookUp();
		follow = Get<SmoothFollow>("MainCamera");
		Assert.Equal("TrailerCamMain", follow.target.name);
		Do("frames 1 C");
		Assert.Equal("TrailerCamLeft", follow.target.name);
		Do("frames 1 Alpha3");
		Assert.Equal("TrailerCamRear", follow.target.name);
	}

	[Fact]
	public void SoundsFollowSpeedAndReverseAndMOnMutes(){
		Begin(1);
		AudioSource engine = Get<AudioSource>("carEngine"), reverse = Get<AudioSource>("reverse");
		// Engine pitch is expected at 1 for speed 5 and at 0.7 while reversing at -2, when the
		// reverse sound also plays. Stopping silences it.
		Do("speed Car 0 0 5", "frames 1");
		Assert.Equal(1, engine.pitch, 3);
		Do("speed Car 0 0 -2", "frames 1");
		Assert.Equal(0.7f, engine.pitch, 3);
		Assert.True(reverse.isPlaying);
		Do("speed Car 0 0 0", "frames 1");
		Assert.False(reverse.isPlaying);
		Do("frames 1 M");
		Assert.Equal(0, AudioListener.volume);
		// M toggles the listener volume, again with a free frame between presses.
		Do("frames 1", "frames 1 M");
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void BumpsUpToMaxDamageTheRoofAndTheTrailerHittingAConeCrash(){
		Begin(1);
		// Four cone bumps leave the truck intact. The fifth crashes it and freezes its body, and
		// after 100 frames the fail music is playing.
		for(int i = 0; i < 4; i++){
			Do("hit Car Cone");
		}
		Assert.False(Car.crashed);
		Do("hit Car Cone", "frames 100");
		Assert.True(Car.crashed);
		Assert.True(Car.rigidbody.isKinematic);
		Assert.True(Get<AudioSource>("levelFailBGM").isPlaying);
		// After a reload, a truck placed on its roof (40 in the last put value) also counts as
		// crashed. In level 2 a hit on the trailer alone is enough.
		Do("load 1", "click OK", "put Car 0 0 0 0 0 40", "frames 1");
		Assert.True(Car.crashed);
		Do("load 2", "frames 1", "hit Trailer Cone");
		Assert.True(Car.crashed);
	}

	[Fact]
	public void EveryFifthCollisionShowsAnAdvert(){
		Begin(1);
		// The Play constructor resets Car.crashes, so the count starts at zero and only the fifth
		// ferry hit prints the advert.
		Assert.DoesNotContain("advert shown", Do("hit Car Ferry", "hit Car Ferry", "hit Car Ferry", "hit Car Ferry"));
		Assert.Contains("advert shown", Do("hit Car Ferry"));
		Assert.False(Car.crashed);
	}

	[Fact]
	public void SandDragsUntilLeftAndAMovingBlockCarriesTheCar(){
		Begin(1);
		Do("enter Car Sand");
		Assert.Equal(25, Car.rigidbody.drag);
		Do("exit Car Sand");
		Assert.Equal(0, Car.rigidbody.drag);
		// While on the deck the car follows the ferry's move and ends at x 10. Leaving the deck
		// clears its parent.
		Do("enter Car Deck", "put Ferry 40 0 30");
		Assert.Equal(10, Car.transform.position.x, 3);
		Do("exit Car Deck");
		Assert.Null(Car.transform.parent);
	}
}
