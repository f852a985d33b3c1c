// The start: does the engine's part. It holds the build list, builds the scenes' objects in code
// (art is a named, blank placeholder) and plays them from commands typed on standard input.
using System;
using System.Globalization;
using UnityEngine;

Engine.levels = Stage.Levels;
Engine.builder = Stage.Build;
Engine.Load(args.Length > 0 ? args[0] : "title");
for (string line; (line = Console.ReadLine()) != null;) {
	var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (w.Length == 0) continue;
	var named = w.Length > 1 ? GameObject.Find(w[1]) : null;
	float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
	switch (w[0]) {
		case "click" when w.Length > 2: Stage.Click(new Vector3(F(1), F(2), 0)); break;
		case "click" when named: Stage.Click(named); break;
		case "key" when w.Length > 1: Input.keys.Add(w[1]); Engine.Step(); break;
		case "tilt" when w.Length > 2: Input.acceleration = new Vector3(F(1), F(2), 0); Engine.Step(); break;
		case "send" when named && w.Length > 2: named.SendMessage(w[2], w.Length > 3 ? F(3) : null); Engine.Step(); break;
		case "wait" when w.Length > 1: Stage.Wait(F(1)); break;
		case "show" when named:
			var m = named.camera ? named.camera.projectionMatrix : default;
			Console.WriteLine($"{w[1]} position {named.transform.position} forward {named.transform.forward} scale {named.transform.localScale}"
				+ (named.camera ? $" projection row 2 ({m[2]:0.###}, {m[6]:0.###}, {m[10]:0.###}, {m[14]:0.###})" : ""));
			break;
		default: Console.WriteLine("unknown command or name: " + line); continue;
	}
	string Shown(string gui) => GameObject.Find(gui)?.GetComponent<GUITexture>() is { enabled: true } ? gui : "";
	Console.WriteLine($"[{Application.loadedLevelName} t={Time.time:0.00}] position={GameObject.Find("IchiFuji")?.transform.position} health={IchiFuji.health}"
		+ $" bar={GameObject.Find("HPbar")?.transform.localScale.x} jumpCount={IchiFuji.jumpCount} FinishFlg={IchiFuji.FinishFlg}"
		+ $" shown=[{Shown("DamageGUI")} {Shown("ClearGUI")} {Shown("GameOverGUI")}] attackPowerNow={IchiFuji.attackPowerNow} G_RnshaSpeed={Arrow.G_RnshaSpeed}"
		+ $" HasshaOKFlg={Arrow.HasshaOKFlg} ButtonOsitenai={GameGUI.ButtonOsitenai} GUIHover={GUI_Hover.GUIHover} Score={PlayerPrefs.GetInt("Score")}");
}

public static class Stage {
	// The engine's build list.
	public static readonly string[] Levels = { "PROPE", "title", "map000", "map002", "map003", "map010", "map020", "map030", "Upgrade1", "Upgrade2", "Upgrade3", "Upgrade4", "Upgrade5" };

	// One frame in which the pointer is at that screen point (or on the object) and the left button goes down.
	public static void Click(Vector3 screen) {
		Input.mousePosition = screen;
		Input.mouseDown = true;
		Engine.Step();
	}
	public static void Click(GameObject target) => Click(Camera.main ? Camera.main.WorldToScreenPoint(target.transform.position) : Input.mousePosition);

	// Frames with no input for that many seconds of game time.
	public static void Wait(float seconds) {
		for (float end = Time.time + seconds; Time.time < end - 1e-4f;) Engine.Step();
	}

	static GameObject At(string name, float x, float y, float z, bool prefab = false) {
		var g = new GameObject(name, prefab);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static GameObject Box(string name, float x, float y, float z, float width, float height, float depth, string tag = "Untagged", int layer = 0, bool trigger = true, bool prefab = false) {
		var g = At(name, x, y, z, prefab);
		g.tag = tag;
		g.layer = layer;
		var c = g.AddComponent<Collider>();
		c.size = new Vector3(width, height, depth);
		c.isTrigger = trigger;
		return g;
	}

	static ParticleEmitter Effect(string name, bool prefab) {
		var e = new GameObject(name, prefab).AddComponent<ParticleEmitter>();
		e.minEnergy = 0.5f;
		return e;
	}

	static GUITexture Gui(string name) => new GameObject(name).AddComponent<GUITexture>();

	// Each AudioClip field gets a blank clip named after it.
	static void Clips(object script) {
		foreach (var f in script.GetType().GetFields()) if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
	}

	public static void Build(string level) {
		if (level == "title") new GameObject("Title").AddComponent<title>();
		if (!level.StartsWith("map")) return;
		// First, so that its Update runs before the player's on the same frame.
		new GameObject("GUIHover").AddComponent<GUI_Hover>();
		new GameObject("GameGUI").AddComponent<GameGUI>();
		// The track runs along +z: ground on layer 11 with a gap from z 40 to 44.
		Box("Ground", 0, -1, 15, 20, 2, 50, layer: 11, trigger: false);
		Box("Ground2", 0, -1, 82, 20, 2, 76, layer: 11, trigger: false);
		Box("Gap", 0, -4, 42, 20, 2, 4, "DeathCol");
		Box("Hurdle", 0, 0.5f, 8, 1, 1, 0.5f).AddComponent<Hardle>().deadModelPrefab = new GameObject("BrokenHurdle", true);
		Box("Spikes", 0, 0, 16, 1, 0.5f, 1, "toge");
		Box("Goal", 0, 1, 60, 4, 4, 1, "Finish");
		Box("Target", 0, 4, 20, 1.5f, 1.5f, 1.5f, "Col_Obj", 8).AddComponent<Target>().deadModelPrefab = new GameObject("BrokenTarget", true);
		Box("Miss", 0, 4, 28, 1.5f, 1.5f, 1.5f, "hazure_col", 8);

		var player = new GameObject("IchiFuji") { tag = "Player" };
		var body = player.AddComponent<CharacterController>();
		body.center = new Vector3(0, 1, 0);
		body.size = new Vector3(1, 2, 1);
		player.AddComponent<AudioSource>();
		var run = player.AddComponent<Animation>()["Run_Dup"];
		run.looping = true;
		run.length = 0.6f;
		run.events.Add((0.15f, "asioto"));
		run.events.Add((0.45f, "asioto1"));

		// The camera rig follows the player; the camera stands to the side, the track ahead on the right.
		var rig = new GameObject("CameraRig");
		rig.AddComponent<FollowTransform>().targetTransform = player.transform;
		var cam = At("MainCamera", 15, 3, 4);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		cam.transform.forward = new Vector3(-1, 0, 0);
		cam.transform.parent = rig.transform;

		var nasu = new GameObject("Nasu");
		nasu.AddComponent<FollowTransform>().targetTransform = player.transform;
		nasu.AddComponent<AudioSource>();
		var clips = nasu.AddComponent<Animation>();
		clips["Attack_Dup"].events.Add((0.9f, "yaHassha"));
		clips["Idle"].looping = true;
		var arrow = nasu.AddComponent<Arrow>();
		Clips(arrow);
		arrow.yaStartPoint = At("yaStartPoint", 0, 1.5f, 0);
		arrow.yaStartPoint.transform.parent = nasu.transform;
		arrow.yaHashaEff = Effect("ShotEffect", false);
		arrow.rockonEffect = Effect("LockOn", true);
		arrow.rockonEffectHazure = Effect("MissEffect", true);
		arrow.mycamera = cam;
		arrow.ya_00_model = Box("Arrow", 0, 0, 0, 0.5f, 0.5f, 0.5f, "ya", prefab: true);
		arrow.ya_00_model.AddComponent<Rigidbody>();
		arrow.ya_00_model.AddComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 100);

		var ichi = player.AddComponent<IchiFuji>();
		Clips(ichi);
		ichi.mycamera = cam;
		ichi.GUIcamera = new GameObject("GUICamera");
		ichi.HPbar = new GameObject("HPbar");
		ichi.Nasu = nasu;
		ichi.JumpEffect = Effect("JumpEffect", false);
		ichi.deadModelPrefab = new GameObject("BrokenPlayer", true);
		ichi.DAmegeGUI = Gui("DamageGUI");
		ichi.ClearGUI = Gui("ClearGUI");
		ichi.GameOverGUI = Gui("GameOverGUI");

		// Off the track: a ball that rolls with the device's tilt, and a mirror camera.
		var ball = Box("Ball", -15, 0.5f, 0, 1, 1, 1, trigger: false);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<RollABall>().speed = 100;
		var mirror = At("MirrorCamera", -15, 3, -10);
		mirror.AddComponent<Camera>();
		mirror.AddComponent<ObliqueNear>().plane = At("Mirror", -15, 1, -10).transform;
	}
}
