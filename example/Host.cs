// The start: does the engine's part on the stand-in. Builds what the scenes would hold from the
// game's own classes (blank placeholders for art and sound), steps the frames and passes on the
// player's typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Build fills the public static fields below, and Command and Status read them, so neither may run
/// before Build; a second Build replaces the whole scene and every field.
/// </summary>
public static class Host {

	/// <summary>
	/// Printed once at start, for an unknown or empty command, and whenever an argument fails to
	/// parse.
	/// </summary>
	const string HELP = "commands: frames N | keys V H | escape | accelerate on|off | wheel DEG | gear 0|1 | brake | release | level N | menu | continue | banner | color N | gizmos | show NAME | quit";

	// what the commands and the status line use
	public static GameManager gm;
	public static PlayerVehicle vehicle;
	public static BikeFuel fuel;
	public static PhyshicsMovement bike;
	public static RotatingTractor tractor;
	public static BannerNewUI banner;
	public static SmoothFollow follow;

	public static void Main(string[] args) {
		// Set before Build, because AddComponent runs each script's Awake at once and those Awakes
		// already see the platform.
		if (args.Contains("android")) Application.platform = RuntimePlatform.Android;
		Build();
		// the engine's first frame starts the scripts
		Frames(1);
		Console.WriteLine(HELP);
		string line;
		// Ends at the end of input or on a line that is just quit, with spaces around it allowed.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string output;
			// Only parse failures turn into the help text, e.g. frames x (FormatException) or keys
			// 1 with no second value (IndexOutOfRangeException); any other exception ends the
			// program.
			try { output = Command(line); } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { output = HELP; }
			if (output != "") Console.WriteLine(output);
			// The status line follows every command, even one that printed help.
			Console.WriteLine(Status());
		}
	}

	/// <summary>
	/// Root objects are marked to survive Application.LoadLevel, which destroys unkept roots;
	/// children go with their root. The position is set after parenting, so it is local to the
	/// parent.
	/// </summary>
	static GameObject Make(string name, Vector3 position, GameObject parent = null) {
		GameObject o = new GameObject(name);
		o.transform.parent = parent ? parent.transform : null;
		o.transform.localPosition = position;
		if (!parent) Object.DontDestroyOnLoad(o);
		return o;
	}

	// a prefab: an asset, not in the scene
	static GameObject Asset(string name) {
		GameObject o = new GameObject(name);
		// The GameObject constructor registers every object in Engine.objects; taking it out keeps
		// the asset out of frame steps, physics, finds and Engine.Clear, while Instantiate can
		// still copy it.
		Engine.objects.Remove(o);
		return o;
	}

	/// <summary>
	/// SoundManager looks clips up by name and show prints texture names, so the name set here is
	/// what they match.
	/// </summary>
	static T Named<T>(T o, string name) where T : Object {
		o.name = name;
		return o;
	}

	static WheelCollider Wheel(GameObject owner, string name, float x, float y, float z) {
		// Each wheel gets its own child so Physics.Step finds it through GetComponentsInChildren;
		// its z relative to the body decides the sign of its steering.
		return Make(name, new Vector3(x, y, z), owner).AddComponent<WheelCollider>();
	}

	static GameObject Shown(string name, Vector3 position, GameObject parent) {
		GameObject o = Make(name, position, parent);
		// This Renderer is what MovePerson hides and shows and what show reports.
		o.AddComponent<Renderer>();
		return o;
	}

	public static void Build() {
		// Destroys whatever an earlier Build left and resets the time scale; the fresh IAS_Manager
		// forgets earlier ads.
		Engine.Clear();
		IAS_Manager.Instance = new IAS_Manager();

		GameObject manager = Make("GameManager", Vector3.zero);
		manager.AddComponent<GoogleMobileAdsDemoScript>();
		gm = manager.AddComponent<GameManager>();
		gm.prefabs = new Prefabs {
			windowMainMenu = Asset("windowMainMenu"), windowLevelSelection = Asset("windowLevelSelection"),
			windowPreClose = Asset("windowPreClose"), windowVictory = Asset("windowVictory"),
			windowDefeat = Asset("windowDefeat"), fxTrail = Asset("fxTrail")
		};
		gm.prefabs.fxTrail.AddComponent<ParticleSystem>();
		// The names must match what the scripts ask for, since an unknown name gives a null clip.
		// SoundManager's Awake adds its looping AudioSource to this same object, which is where
		// Status reads it through gm.
		manager.AddComponent<SoundManager>().clips = new[] {
			Named(new AudioClip(), "sfx_engineStart"), Named(new AudioClip(), "sfx_running"), Named(new AudioClip(), "sfx_reverse")
		};

		// the bus
		GameObject bus = Make("bus", new Vector3(0, 0.5f, 0));
		// MovePerson finds the bus by this tag, walks to it and rides inside it.
		bus.tag = "VEHICLE";
		// Physics.Step divides added force, wheel push and brake by this mass.
		bus.AddComponent<Rigidbody>().mass = 10;
		bus.AddComponent<Collider>();
		vehicle = bus.AddComponent<PlayerVehicle>();
		// Front wheels sit at z = +1.5, ahead of the body while it faces +z, and back wheels at
		// -1.5.
		vehicle.FrontLeftWheel = Wheel(bus, "colliderFL", -1, 0, 1.5f);
		vehicle.FrontRightWheel = Wheel(bus, "colliderFR", 1, 0, 1.5f);
		vehicle.BackLeftWheel = Wheel(bus, "colliderBL", -1, 0, -1.5f);
		vehicle.BackRightWheel = Wheel(bus, "colliderBR", 1, 0, -1.5f);
		vehicle.FrontLeftWheelObject = Shown("wheelFL", new Vector3(-1, 0, 1.5f), bus);
		vehicle.FrontRightWheelObject = Shown("wheelFR", new Vector3(1, 0, 1.5f), bus);
		vehicle.BackLeftWheelObject = Shown("wheelBL", new Vector3(-1, 0, -1.5f), bus);
		vehicle.BackRightWheelObject = Shown("wheelBR", new Vector3(1, 0, -1.5f), bus);
		vehicle.trailHolderRight = Make("trailHolder", new Vector3(1, 0, -2), bus);
		GameObject brakeLight = Make("brakeLight", new Vector3(0, 1, -2.5f), bus);
		brakeLight.AddComponent<Light>();
		vehicle.brakeLights = new[] { brakeLight };
		vehicle.GearRatio = new[] { 4.31f, 2.71f, 1.88f, 1.41f };

		// the fuel gauge
		GameObject fuelUI = Make("vehicleFuelUI", Vector3.zero);
		fuel = fuelUI.AddComponent<BikeFuel>();
		fuel.vehicleRB = bus.rigidbody;
		fuel.fuelSlider = fuelUI.AddComponent<Slider>();
		fuel.refuelWindow = Make("refuelWindow", Vector3.zero);
		// Hidden from the start, so its two children count as inactive too; Status reports that as
		// continue.
		fuel.refuelWindow.SetActive(false);
		fuel.refuelContinueButton = Make("refuelContinueButton", Vector3.zero, fuel.refuelWindow);
		fuel.refuelText = Make("refuelText", Vector3.zero, fuel.refuelWindow);

		// the road: pickups and the drop-offs for 3, 2 and 1 drop-offs left, every 30 m
		string[] stops = { "Stop1", "Stop3END", "Stop2", "Stop2END", "Stop3", "Stop1END" };
		// Stops land at z = 30, 60 and so on up to 180, so Stop1 is at 30 and Stop1END at 180.
		// With the 20 m deep trigger box, the bus at x 0, y 0.5 is inside Stop1's area for z from
		// 20 to 40.
		for (int i = 0; i < stops.Length; i++) {
			GameObject stop = Make(stops[i], new Vector3(0, 0, 30 * (i + 1)));
			GameObject area = Make("area", Vector3.zero, stop);
			Collider trigger = area.AddComponent<Collider>();
			trigger.isTrigger = true;
			trigger.size = new Vector3(8, 4, 20);
			area.AddComponent<GoalArea>();
			GameObject passengers = Make("Passengers", new Vector3(5, 0.5f, 0), stop);
			// Only pickup stops, those without END in the name, get two passengers, e.g.
			// Stop1Passenger1 and Stop1Passenger2 at 1 and 2 m along.
			for (int p = 1; p <= 2 && !stops[i].Contains("END"); p++)
				Shown(stops[i] + "Passenger" + p, new Vector3(0, 0, p), passengers).AddComponent<MovePerson>();
		}
		GameObject map = Make("map", Vector3.zero);
		map.tag = "MAP";
		// Three icons, so hidePerson takes indices 0 to 2.
		map.AddComponent<MiniMapScript>().personIcons = new[] { Make("icon1", Vector3.zero, map), Make("icon2", Vector3.zero, map), Make("icon3", Vector3.zero, map) };

		follow = Make("camera", new Vector3(0, 4, -8)).AddComponent<SmoothFollow>();
		follow.target = bus.transform;

		// the bike, beside the road
		GameObject bikeObject = Make("bike", new Vector3(-20, 0.5f, 0));
		// At 5000 kg the body changes speed slowly: a push of 1000 adds 1000 / 5000 * 0.02 = 0.004
		// m/s per frame.
		bikeObject.AddComponent<Rigidbody>().mass = 5000;
		bikeObject.AddComponent<Collider>();
		bike = bikeObject.AddComponent<PhyshicsMovement>();
		// Copies of this asset carry (Clone) names, which Status counts.
		GameObject skid = Asset("skidmark");
		foreach (string end in new[] { "F", "R" }) {
			WheelAlignScript align = Shown("bikeWheel" + end, Vector3.zero, bikeObject).AddComponent<WheelAlignScript>();
			align.CorrespondingCollider = Wheel(bikeObject, "bikeCollider" + end, 0, 0, end == "F" ? 1 : -1);
			align.SlipPrefab = skid;
		}

		// the parked police car and the AI path
		GameObject police = Make("policeCar", new Vector3(10, 0, 20));
		Make("lightBar", new Vector3(0, 2, 0), police).AddComponent<PoliceCarLights>();
		// w % 2 * 2 - 1 gives x = -1, 1, -1, 1 and w / 2 * 3 - 1.5 gives z = -1.5, -1.5, 1.5, 1.5;
		// with no Rigidbody the car is never moved by physics.
		for (int w = 0; w < 4; w++)
			Shown("policeWheel" + w, Vector3.zero, police).AddComponent<AIWheelScript>().myWheelCollider =
				Wheel(police, "policeCollider" + w, w % 2 * 2 - 1, 0.6f, w / 2 * 3 - 1.5f);
		GameObject path = Make("aiPath", Vector3.zero);
		path.AddComponent<AIPathScript>();
		// Three nodes, in order, at z = 50, 100 and 150, all 10 m left of the road.
		for (int n = 1; n <= 3; n++) Make("node" + n, new Vector3(-10, 0, 50 * n), path);

		// the showroom tractor
		GameObject tractorObject = Make("rotatingTractor", new Vector3(0, 0, -30));
		tractor = tractorObject.AddComponent<RotatingTractor>();
		tractor.chasisRenderer = Shown("body", Vector3.zero, tractorObject).renderer;
		tractor.chasisRenderer.materials = new[] { new Material(), new Material() };
		tractor.materialSet_1 = Named(new Texture2D(1, 1), "chassis1");
		tractor.materialSet_2 = Named(new Texture2D(1, 1), "chassis2");
		tractor.materialSet_3 = Named(new Texture2D(1, 1), "chassis3");
		foreach (string wheel in new[] { "Whl RL", "Whl RR", "Whl FL", "Whl FR" }) Shown(wheel, Vector3.zero, tractorObject);

		// the in-house banner
		IAS_Manager.Instance.SetAd(1, Named(new Texture2D(300, 480), "adBanner"), "https://example.com/ad");
		// IAS_Manager gives null for an id before SetAd, and AddComponent runs BannerNewUI's Awake
		// right away, so the ad is set first.
		banner = Make("banner", Vector3.zero).AddComponent<BannerNewUI>();
	}

	static void Frames(int count) {
		// Each frame is 0.02 s before Time.timeScale, so frames 50 is one second at scale 1.
		for (int i = 0; i < count; i++) Engine.Step(0.02f);
	}

	// one typed command; returns what it prints besides the status line
	public static string Command(string line) {
		// Repeated spaces make no empty words; an empty line yields no words at all, so
		// FirstOrDefault gives null and the default case prints help.
		string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = word.Length > 1 ? word[1] : "";
		switch (word.FirstOrDefault()) {
			case "frames": Frames(int.Parse(arg)); break;
			case "keys":
				// The axes stay set until the next keys command.
				Input.axes["Vertical"] = float.Parse(arg);
				Input.axes["Horizontal"] = float.Parse(word[2]);
				break;
			// Engine.Step clears pressed keys after each frame, so the frame run here is the only
			// one that sees Escape.
			case "escape": Input.keysDown.Add(KeyCode.Escape); Frames(1); break;
			// Any argument other than on turns acceleration off.
			case "accelerate": gm.accelerating = arg == "on"; break;
			case "wheel": gm.acumWheelRotation = float.Parse(arg); break;
			case "gear": gm.currentGear = int.Parse(arg); break;
			// brake acts on both the bus and the bike, while release acts only on the bus.
			case "brake": vehicle.PressBrake(); bike.PressBrake(); break;
			case "release": vehicle.ReleaseBrake(); break;
			case "level": gm.LoadLevel(int.Parse(arg)); break;
			case "menu": gm.BackToMenu(); break;
			case "continue": fuel.fuelCOntinueButton(); break;
			case "banner": banner.OpenUrl(); break;
			case "color":
				gm.SetVehicleCurrentColor(int.Parse(arg));
				tractor.UpdateChasisColor();
				break;
			case "gizmos":
				Engine.DrawGizmos();
				return string.Join("\n", Gizmos.drawn);
			case "show":
				// The name is everything after show, so names with spaces such as Whl RL work;
				// inactive objects are searched too, and the earliest created match wins.
				GameObject o = Engine.objects.Find(x => x.name == line.Trim().Substring(5));
				if (!o) return "no such object";
				// A material without a texture reads none.
				return o.name + " position " + o.transform.position + " rotation " + o.transform.eulerAngles + " active " + o.activeInHierarchy
					+ (o.renderer ? " shown " + o.renderer.enabled + " textures " + string.Join(",", o.renderer.materials.Select(m => m.mainTexture ? m.mainTexture.name : "none")) : "")
					+ (o.light ? " light " + o.light.intensity : "");
			default: return HELP;
		}
		return "";
	}

	public static string Status() {
		GoogleMobileAdsDemoScript ads = gm.GetComponent<GoogleMobileAdsDemoScript>();
		AudioSource loop = gm.GetComponent<AudioSource>();
		// Clones are grouped by name, e.g. two skidmark copies give skidmark(Clone)x2.
		string made = string.Join(",", Engine.objects.Where(o => o.name.EndsWith("(Clone)")).GroupBy(o => o.name).Select(g => g.Key + "x" + g.Count()));
		// inBus counts passengers parented under the bus, which MovePerson does on pickup and
		// undoes on drop-off.
		return $"state={gm.stateManager.GetCurrentState().GetType().Name} level={gm.currentLevelIndex} time={gm.GetCurrentTime():F1} dropoffs={gm.GetCurrentLevel()} dropping={gm.dropingMode} busCanMove={gm.busCanMove}"
			+ $" bus={vehicle.transform.position} speed={vehicle.rigidbody.velocity.magnitude:F2} gear={vehicle.CurrentGear} rpm={vehicle.GetRPM():F0}"
			+ $" fuel={fuel.fuelSlider.value:F1} refuel={fuel.refuelWindow.activeSelf} continue={fuel.refuelContinueButton.activeInHierarchy}"
			+ $" inBus={vehicle.GetComponentsInChildren<MovePerson>().Length} loop={(loop.isPlaying ? loop.clip.name : "none")} made=[{made}]"
			+ $" banner={ads.bannerShown} interstitials={ads.interstitialsShown} timeScale={Time.timeScale} camera={follow.transform.position} bike={bike.transform.position}";
	}
}
