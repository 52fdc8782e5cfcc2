/*
 * Exercises the game end to end by stepping a simulated engine frame by frame. The Scene base
 * constructor resets saved prefs, platform and input axes, then boots the host and runs five
 * frames. Each test then changes game state directly or through Host.Command strings, advances
 * time with Frames, and asserts on the GameManager, the vehicles, the ad script and how many
 * "(Clone)" objects were spawned. Parallel runs are disabled because every test works through the
 * same static Host, Engine, PlayerPrefs and Input state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts from a first launch, booted to the main menu by the start's own scene
public class Scene {
	/// <summary>
	/// These are re-read from Host on every access rather than cached, so they follow whatever Host
	/// holds after a later Boot.
	/// </summary>
	protected GameManager gm => Host.gm;
	protected GoogleMobileAdsDemoScript ads => Host.gm.GetComponent<GoogleMobileAdsDemoScript>();
	protected PlayerVehicle bus => Host.vehicle;

	/// <summary>
	/// xUnit builds a new instance per test, so this reset runs before every test.
	/// </summary>
	public Scene() {
		// The path must be set before DeleteAll so the wipe hits this temporary prefs file.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "bus-test-prefs.txt");
		PlayerPrefs.DeleteAll();
		// Desktop platform means keyboard input, so tests that need the phone controls switch to
		// Android before StartLevel.
		Application.platform = RuntimePlatform.LinuxPlayer;
		// Clears axis values left behind by an earlier test, such as the keyboard driving test.
		Input.axes.Clear();
		Boot();
	}

	protected static void Boot() {
		Host.Build();
		Frames(5);
	}

	/// <summary>
	/// With the default step, Frames(50) advances one simulated second.
	/// </summary>
	protected static void Frames(int count, float seconds = 0.02f) {
		for (int i = 0; i < count; i++) Engine.Step(seconds);
	}

	/// <summary>
	/// Counts spawned copies: Clones("windowDefeat") counts objects named "windowDefeat(Clone)".
	/// </summary>
	protected static int Clones(string name) => Engine.objects.Count(o => o.name == name + "(Clone)");

	/// <summary>
	/// The three frames after loading let the scene and the state change settle before any assert.
	/// </summary>
	protected void StartLevel(int level) {
		gm.LoadLevel(level);
		Frames(3);
	}
}

public class Jobs : Scene {
	[Fact]
	public void BootOpensTheMainMenu() {
		// Prefs were just wiped, so this is a first launch and the play counter is 1.
		Assert.False(ads.bannerShown);
		Assert.True(ads.interstitial.IsLoaded());
		Assert.Equal(1, PlayerInfo.currentPlay);
		Assert.Equal(1, PlayerPrefs.GetInt("currentPlay", 0));
		Assert.Equal(1, NGUITools.soundVolume);
		Assert.Equal(1, gm.soundVolume);
		Assert.Equal(1, gm.currentLevelIndex);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.IsType<Initial>(gm.stateManager.GetCurrentState());
		Assert.Equal(1, Clones("windowMainMenu"));
	}

	[Fact]
	public void LoadLevelResetsAndStartsTheActionPhase() {
		// These fields are set to non-default values first, so the asserts below prove that
		// LoadLevel resets them.
		gm.currentGear = 1;
		gm.accelerating = true;
		gm.acumWheelRotation = 90;
		StartLevel(2);
		Assert.Equal(0, gm.currentGear);
		Assert.False(gm.accelerating);
		Assert.Equal(0, gm.acumWheelRotation);
		// The timer starts at 500 and three 0.02 s frames take it to 499.94, inside the range.
		Assert.InRange(gm.GetCurrentTime(), 499.9f, 500);
		Assert.Equal(6, gm.GetCurrentLevel());
		Assert.Equal("Level002", Application.loadedLevelName);
		Assert.IsType<ActionPhase>(gm.stateManager.GetCurrentState());
	}

	[Fact]
	public void TimerRunsOutIntoDefeat() {
		StartLevel(1);
		// 0.1 minus one 0.02 s frame leaves 0.08, hence 0.07 to 0.09; the defeat window only
		// appears after further frames once time has run out.
		gm.SetCurrentTime(0.1f);
		Frames(1);
		Assert.InRange(gm.GetCurrentTime(), 0.07f, 0.09f);
		Assert.Equal(0, Clones("windowDefeat"));
		Frames(5);
		Assert.IsType<Defeat>(gm.stateManager.GetCurrentState());
		Assert.Equal(1, Clones("windowDefeat"));
	}

	[Fact]
	public void BackToMenuOpensLevelSelection() {
		StartLevel(1);
		gm.BackToMenu();
		Frames(3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.IsType<Initial>(gm.stateManager.GetCurrentState());
		Assert.Equal(1, Clones("windowLevelSelection"));
	}

	[Fact]
	public void EscapeOpensOneQuitPrompt() {
		// A second escape must not open a second prompt; the prompt pauses time, shows the banner
		// and hides the bus body and wheels.
		Host.Command("escape");
		Host.Command("escape");
		Assert.Equal(1, Clones("windowPreClose"));
		Assert.Null(GameObject.Find("vehicleFuelUI"));
		Assert.True(ads.bannerShown);
		Assert.Equal(0, Time.timeScale);
		foreach (string part in new[] { "body", "Whl RL", "Whl RR", "Whl FL", "Whl FR" })
			Assert.False(GameObject.Find(part).renderer.enabled);
	}

	[Fact]
	public void AdsChangeOncePerStateAndShowOneInterstitialWhenAsked() {
		// Taken as a baseline so that repeated show and hide calls can be checked to count once
		// each, giving +2.
		int changes = ads.bannerChanges;
		gm.showBanner();
		gm.showBanner();
		Assert.True(ads.bannerShown);
		gm.hideBanner();
		gm.hideBanner();
		Assert.False(ads.bannerShown);
		Assert.Equal(changes + 2, ads.bannerChanges);

		// Without interStitialCheck nothing is shown; once it is set, two calls still show only
		// one ad, and a new one is loaded on the next frame.
		gm.showInterstitial();
		Assert.Equal(0, ads.interstitialsShown);
		gm.interStitialCheck = true;
		gm.showInterstitial();
		gm.showInterstitial();
		Assert.Equal(1, ads.interstitialsShown);
		Assert.False(ads.interstitial.IsLoaded());
		Frames(1);
		Assert.True(ads.interstitial.IsLoaded());
	}

	[Fact]
	public void PhoneControlsDriveTheBus() {
		// Set before StartLevel so that the level starts with the phone controls.
		Application.platform = RuntimePlatform.Android;
		StartLevel(1);
		gm.accelerating = true;
		gm.acumWheelRotation = 100;
		Frames(30);
		AudioSource loop = gm.GetComponent<AudioSource>();
		Assert.Equal(1, Engine.objects.Count(o => o.name == "One shot audio"));
		Assert.Equal("sfx_running", loop.clip.name);
		Assert.Equal(100 / 4.31f, bus.FrontLeftWheel.motorTorque, 3);
		Assert.Equal(-8, bus.FrontLeftWheel.steerAngle, 3);
		Assert.True(bus.transform.position.z > 0.5f);
		Assert.NotEqual(0, bus.FrontLeftWheelObject.transform.localRotation.x);
		Assert.Equal(1, bus.trailHolderRight.GetComponentsInChildren<ParticleSystem>().Length);

		// Gear 1 here plays the reverse sound and negates the motor torque.
		gm.currentGear = 1;
		Frames(2);
		Assert.Equal("sfx_reverse", loop.clip.name);
		Assert.Equal(-100 / 4.31f, bus.FrontLeftWheel.motorTorque, 3);

		// Braking stops the engine loop, raises brake torque from 10 to 40, resets the gear,
		// removes the trail particles and lights the brake lights.
		bus.PressBrake();
		Assert.False(loop.isPlaying);
		Assert.Equal(40, bus.FrontLeftWheel.brakeTorque);
		Assert.Equal(0, bus.CurrentGear);
		Assert.Empty(bus.trailHolderRight.GetComponentsInChildren<ParticleSystem>());
		Assert.Equal(1, bus.brakeLights[0].light.intensity);
		bus.ReleaseBrake();
		Assert.Equal(10, bus.FrontLeftWheel.brakeTorque);
		Assert.Equal(0, bus.brakeLights[0].light.intensity);
		// Still one one-shot sound, so braking and releasing spawn no extra audio.
		Assert.Equal(1, Engine.objects.Count(o => o.name == "One shot audio"));
	}

	[Fact]
	public void KeyboardDrivesTheBusOffThePhone() {
		StartLevel(1);
		// Full Vertical gives the same torque as phone acceleration, and Horizontal 0.5 gives a
		// steer angle of 10.
		Input.axes["Vertical"] = 1;
		Input.axes["Horizontal"] = 0.5f;
		Frames(30);
		Assert.Equal(100 / 4.31f, bus.FrontLeftWheel.motorTorque, 3);
		Assert.Equal(10, bus.FrontLeftWheel.steerAngle, 3);
		Assert.True(bus.transform.eulerAngles.y > 0.5f);
	}

	[Fact]
	public void LevelOneIsDrivenToVictoryFromTheStart() {
		// Each stop runs the same script: release, full throttle for 146 frames, coast, brake,
		// then wait 300 frames.
		Host.Command("level 1");
		Host.Command("frames 5");
		for (int stop = 1; stop <= 6; stop++) {
			foreach (string line in new[] { "release", "keys 1 0", "frames 146", "keys 0 0", "brake", "frames 300" }) Host.Command(line);
			if (stop == 1) {
				Assert.False(GameObject.Find("icon1"));
				Assert.Equal(2, bus.GetComponentsInChildren<MovePerson>().Length);
				Assert.True(gm.dropingMode);
			}
			if (stop == 2) Assert.Equal(2, gm.GetCurrentLevel());
		}
		Assert.IsType<Victory>(gm.stateManager.GetCurrentState());
		Assert.Equal(1, Clones("windowVictory"));
		Assert.Equal(2, PlayerPrefs.GetInt("currentUnlockedLevel", 0));
		Assert.Contains("state=Victory", Host.Status());
	}

	[Fact]
	public void EmptyFuelOpensTheRefuelWindow() {
		BikeFuel fuel = Host.fuel;
		// Drives at 5 units/s in 0.3 s frames for up to 400 frames until fuel runs out; the first
		// frame drains only a few tenths.
		for (int i = 0; i < 400 && !fuel.refuelWindow.activeSelf; i++) {
			bus.rigidbody.velocity = new Vector3(0, 0, 5);
			Frames(1, 0.3f);
			if (i == 0) Assert.InRange(fuel.fuelSlider.value, 99.6f, 99.8f);
		}
		Assert.True(fuel.refuelWindow.activeSelf);
		// Once the window opens, the slider shows a full tank again.
		Assert.Equal(100, fuel.fuelSlider.value);
		Assert.True(fuel.refuelText.activeSelf);
		// The interstitial appears between 45 and 55 frames after the window opens, and the
		// continue button between 145 and 155.
		Frames(45);
		Assert.Equal(0, ads.interstitialsShown);
		Frames(10);
		Assert.Equal(1, ads.interstitialsShown);
		Frames(90);
		Assert.False(fuel.refuelContinueButton.activeSelf);
		Frames(10);
		Assert.True(fuel.refuelContinueButton.activeSelf);
		Assert.False(fuel.refuelText.activeSelf);
		Host.Command("continue");
		Assert.False(fuel.refuelWindow.activeSelf);
	}

	[Fact]
	public void BannerWaitsForItsPictureThenOpensItsAddress() {
		// A fresh IAS_Manager makes sure that no ad from an earlier test is present.
		IAS_Manager.Instance = new IAS_Manager();
		GameObject o = new GameObject("late banner");
		BannerNewUI banner = o.AddComponent<BannerNewUI>();
		Frames(2);
		// No Image exists until SetAd supplies a picture; afterwards there is exactly one, using
		// that texture.
		Assert.Null(o.GetComponent<Image>());
		Texture2D picture = new Texture2D(300, 480);
		IAS_Manager.Instance.SetAd(1, picture, "https://example.com/late");
		Frames(3);
		Assert.Single(o.GetComponentsInChildren<Image>());
		Assert.Same(picture, o.GetComponent<Image>().sprite.texture);
		// Console.Out is captured around OpenUrl and restored before the assert, which expects the
		// address in the output.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		banner.OpenUrl();
		Console.SetOut(console);
		Assert.Contains("https://example.com/late", printed.ToString());
	}

	[Fact]
	public void CameraFollowsFromBehind() {
		// Turning the bus 90 degrees makes the camera swing gradually; after 300 frames it sits 8
		// units behind at height 4.5, looking at the bus.
		bus.transform.rotation = Quaternion.Euler(0, 90, 0);
		Frames(1);
		Transform camera = Host.follow.transform;
		Assert.InRange(camera.eulerAngles.y, 1, 89);
		Frames(300);
		Vector3 behind = bus.transform.position - new Vector3(8, 0, 0);
		Assert.True((camera.position - new Vector3(behind.x, 4.5f, behind.z)).magnitude < 0.01f);
		Assert.True(Vector3.Dot(camera.forward, (bus.transform.position - camera.position).normalized) > 0.999f);
	}

	[Fact]
	public void BikeIsPushedAlongItsHeadingAndSteered() {
		Rigidbody bike = Host.bike.rigidbody;
		bike.transform.rotation = Quaternion.Euler(0, 90, 0);
		gm.accelerating = true;
		Frames(1);
		// With a 90-degree heading, the push goes along +x only.
		Assert.True(bike.velocity.x > 0.1f && Math.Abs(bike.velocity.z) < 0.001f);
		gm.acumWheelRotation = 200;
		Frames(50);
		Assert.True(bike.transform.eulerAngles.y < 85);
		// Braking while still accelerating keeps the velocity along the heading; braking without
		// accelerating stops the bike dead.
		Host.bike.PressBrake();
		Frames(1);
		Assert.True(Vector3.Dot(bike.velocity.normalized, bike.transform.forward) > 0.999f);
		gm.accelerating = false;
		Host.bike.PressBrake();
		Frames(1);
		Assert.Equal(0, bike.velocity.magnitude);
	}

	[Fact]
	public void WheelsSpinSteerSitAndSkid() {
		WheelAlignScript bikeWheel = GameObject.Find("bikeWheelF").GetComponent<WheelAlignScript>();
		// Forward velocity spins the wheel without skidding; sideways velocity spawns skidmarks.
		Host.bike.rigidbody.velocity = new Vector3(0, 0, 10);
		Frames(2);
		Assert.True(bikeWheel.RotationValue > 0);
		Assert.Equal(0, Clones("skidmark"));
		Host.bike.rigidbody.velocity = new Vector3(5, 0, 0);
		Frames(2);
		Assert.True(Clones("skidmark") > 0);

		AIWheelScript wheel = GameObject.Find("policeWheel0").GetComponent<AIWheelScript>();
		wheel.myWheelCollider.steerAngle = 20;
		Frames(1);
		// The police wheel follows its collider's steer angle, and its height follows the car: a
		// car at y 5 puts the wheel at 5.3.
		Assert.Equal(0.5f, wheel.transform.position.y, 3);
		Assert.Equal(20, wheel.transform.localEulerAngles.y, 1);
		GameObject.Find("policeCar").transform.position = new Vector3(10, 5, 20);
		Frames(1);
		Assert.Equal(5.3f, wheel.transform.position.y, 3);
	}

	[Fact]
	public void ShowroomAndLightsSpinAndColourPicksTheTexture() {
		float tractor = Host.tractor.transform.eulerAngles.y;
		float lights = GameObject.Find("lightBar").transform.eulerAngles.y;
		Frames(10);
		// Ten 0.02 s frames are expected to turn both by 0.2 rad, that is 1 rad/s, converted to
		// degrees.
		Assert.Equal(tractor + 0.2f * Mathf.Rad2Deg, Host.tractor.transform.eulerAngles.y, 2);
		Assert.Equal(lights + 0.2f * Mathf.Rad2Deg, GameObject.Find("lightBar").transform.eulerAngles.y, 2);
		// Colour 1 and colour 3 both select materialSet_2.
		Host.Command("color 1");
		Assert.Same(Host.tractor.materialSet_2, Host.tractor.chasisRenderer.materials[1].mainTexture);
		Host.Command("color 3");
		Assert.Same(Host.tractor.materialSet_2, Host.tractor.chasisRenderer.materials[1].mainTexture);
	}

	[Fact]
	public void PathGizmosJoinTheNodes() {
		// Each later node gets a line from the node before it and a 0.3 sphere; the first node at
		// z 50 gets no sphere.
		Assert.Equal(new[] {
			"line (-10.00, 0.00, 50.00) (-10.00, 0.00, 100.00)", "sphere (-10.00, 0.00, 100.00) 0.3",
			"line (-10.00, 0.00, 100.00) (-10.00, 0.00, 150.00)", "sphere (-10.00, 0.00, 150.00) 0.3"
		}, Host.Command("gizmos").Split('\n'));
	}
}

public class Rules : Scene {
	[Fact]
	public void PlayCounterWrapsAndSettingsComeFromPlayerInfo() {
		// A stored play count of 4 wraps to 1 on boot, and the next boot raises it to 2; soundOn 0
		// mutes both volumes.
		PlayerPrefs.SetInt("currentPlay", 4);
		PlayerPrefs.SetInt("soundOn", 0);
		PlayerPrefs.SetInt("currentUnlockedLevel", 3);
		Boot();
		Assert.Equal(1, PlayerPrefs.GetInt("currentPlay", 0));
		Assert.Equal(0, NGUITools.soundVolume);
		Assert.Equal(0, gm.soundVolume);
		Assert.Equal(3, gm.currentLevelIndex);
		Boot();
		Assert.Equal(2, PlayerInfo.currentPlay);
	}

	[Fact]
	public void ReplayingAnEarlierLevelNeverLowersTheUnlockedOne() {
		PlayerPrefs.SetInt("currentUnlockedLevel", 3);
		Boot();
		// Finishing level 1 leaves the unlocked level at 3; finishing level 3 raises it to 4.
		gm.currentLevelIndex = 1;
		gm.IncrementLevel();
		Assert.Equal(3, PlayerInfo.currentUnlockedLevel);
		gm.currentLevelIndex = 3;
		gm.IncrementLevel();
		Assert.Equal(4, PlayerPrefs.GetInt("currentUnlockedLevel", 0));
	}

	[Fact]
	public void GearsShiftUpAndDownOnEngineRpm() {
		StartLevel(1);
		// At 40 units/s the gearbox shifts up to 1; at 15 it shifts back to 0.
		bus.rigidbody.velocity = new Vector3(0, 0, 40);
		Frames(2);
		Assert.Equal(1, bus.CurrentGear);
		bus.rigidbody.velocity = new Vector3(0, 0, 15);
		Frames(2);
		Assert.Equal(0, bus.CurrentGear);
	}

	[Fact]
	public void SteeringIsClampedAndTurnsTheRearWheelsInReverse() {
		Application.platform = RuntimePlatform.Android;
		StartLevel(1);
		// A large wheel rotation is clamped to a steer angle of 28.
		gm.acumWheelRotation = -1000;
		Frames(1);
		Assert.Equal(28, bus.FrontLeftWheel.steerAngle, 3);
		Assert.Equal(0, bus.BackLeftWheel.steerAngle);
		// Moving backwards moves the steering from the front wheels to the rear wheels, with the
		// opposite sign.
		bus.rigidbody.velocity = new Vector3(0, 0, -3);
		Frames(2);
		Assert.Equal(0, bus.FrontLeftWheel.steerAngle);
		Assert.Equal(-28, bus.BackLeftWheel.steerAngle, 3);
	}

	[Fact]
	public void PassengersBoardOneByOneAndLeaveOnlyAtTheStopForTheCountLeft() {
		StartLevel(1);
		MovePerson first = GameObject.Find("Stop1Passenger1").GetComponent<MovePerson>();
		MovePerson second = GameObject.Find("Stop1Passenger2").GetComponent<MovePerson>();
		// Placing the bus at the first stop starts boarding one passenger at a time, and the bus
		// cannot move until both are aboard.
		bus.transform.position = new Vector3(0, 0.5f, 30);
		Frames(2);
		Assert.Equal("pickup", first.state);
		Assert.Equal("idle", second.state);
		Assert.False(gm.busCanMove);
		Frames(25);
		Assert.Equal("pickup", second.state);
		Frames(100);
		Assert.True(gm.busCanMove && gm.dropingMode);

		// At z 120 nobody leaves; at z 60 both passengers get off, the second is deactivated and
		// the level counter reaches 2.
		bus.transform.position = new Vector3(0, 0.5f, 120);
		Frames(100);
		Assert.Equal(2, bus.GetComponentsInChildren<MovePerson>().Length);
		bus.transform.position = new Vector3(0, 0.5f, 60);
		Frames(100);
		Assert.Empty(bus.GetComponentsInChildren<MovePerson>());
		Assert.Equal("done", second.state);
		Assert.False(second.gameObject.activeSelf);
		Assert.Equal(2, gm.GetCurrentLevel());
		Assert.False(gm.dropingMode);
	}
}
