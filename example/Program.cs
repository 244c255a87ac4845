// The start: plays Unity's part. Builds the scenes "MainMenu" and "GamePlay" from the game's classes, wired as the
// scenes would be, loads "MainMenu", then runs the player loop at 30 frames a second on one command a line from
// standard input (see README.md). An optional argument seeds Random.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// One frame of the loop: every step advances real time by this, scaled by Time.timeScale
	/// inside Engine.Step, so "wait" times are rounded to whole 1/30 s frames.
	/// </summary>
	const float Frame = 1 / 30f;
	/// <summary>
	/// UI creates these names inactive. A name that starts with PausePanel, other than PausePanel
	/// itself, is parented under it, so it stays out of Find and Show until the panel is activated.
	/// </summary>
	static readonly string[] hidden = { "PausePanel", "TimeupPanel", "OnStartCounter", "OnStartLabelFirst", "LLL", "RRR",
		"TwoXGameObject", "PointsGameObject", "trailGameObjectForTutorial", "ObjectiveDisplayPanel" };

	// The running scene's objects by the names that the game's fields give them.
	public static Dictionary<string, GameObject> Scene;
	/// <summary>
	/// Ball prefabs by tag, built once per Start. Prefab takes them out of the scene list, so the
	/// Load calls that clear the scene leave them in place.
	/// </summary>
	static Dictionary<string, GameObject> balls;

	public static void Main(string[] args)
	{
		// Seed 0 is used when no argument is given, so the same input replays the same run.
		Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		for (string line; (line = Console.ReadLine()) != null;)
		{
			// A malformed command prints a message and the loop goes on. A missing word gives
			// IndexOutOfRangeException, a bad number gives FormatException, and an unknown ball
			// tag or a key the current scene lacks (mouseCapsule in MainMenu) gives
			// KeyNotFoundException.
			try
			{
				Command(line);
			}
			catch (Exception e) when (e is KeyNotFoundException || e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
			}
		}
	}

	/// <summary>
	/// Engine.Reset first clears the scene, time, prefs, input, Social and GUI state, so a second
	/// Start begins from the same state as the first.
	/// </summary>
	public static void Start(int seed)
	{
		Engine.Reset(seed);
		balls = new[] { "0Ball", "1Ball", "2Ball", "Bomb", "PowerUp_LR", "PowerUp_SlowDown", "PowerUp_2X" }.ToDictionary(t => t, Ball);
		// The builders are only registered here. Load runs one after destroying the previous
		// scene's objects, and the game's Application.LoadLevel reaches the other through
		// Engine.pendingLevel at the end of a step.
		Engine.Register("MainMenu", () => Build(false));
		Engine.Register("GamePlay", () => Build(true));
		// Loading runs no game code yet: the new behaviours get Awake, OnEnable and Start on the
		// first Step.
		Engine.Load("MainMenu");
	}

	public static void Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w.FirstOrDefault())
		{
			case null: break;
			case "wait":
				// For example, "wait 1" gives 30 steps, and "wait 0.01" rounds to 0 and runs none.
				for (int n = (int)Math.Round(F(1) / Frame); n > 0; n--) Engine.Step(Frame);
				break;
			case "click":
				Input.mousePosition = new Vector3(F(1), F(2));
				// Input.down stays set until the end of the next step. The click therefore reaches
				// GetMouseButtonDown only when a following wait runs at least one frame.
				Engine.Press();
				break;
			case "move":
				Input.mousePosition = new Vector3(F(1), F(2));
				break;
			case "hit":
				// Drops a copy of the prefab on the swipe collider. In the next step's physics,
				// their distance of 0 is within 2.5 + 1, and the copy's Rigidbody lets the pair
				// count, so both objects get OnTriggerEnter.
				Object.Instantiate(balls[w[1]], Scene["mouseCapsule"].transform.position, Quaternion.identity);
				break;
			case "press":
				// Calls the named method on every behaviour of the camera object that has one.
				// When none has it, a "no receiver" line is logged instead of throwing.
				Scene["MainCamera"].transform.SendMessage(w[1], SendMessageOptions.RequireReceiver);
				break;
			case "focus":
				// "focus off" sends true (paused), and any other word sends false.
				Scene["MainCamera"].transform.SendMessage("OnApplicationPause", w[1] == "off");
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	static void Show()
	{
		// The ball count includes every scene object on layer 8, active or not. Prefabs are
		// outside the scene, so only launched or hit copies count.
		Console.WriteLine($"level {Application.loadedLevelName}, timeScale {Time.timeScale}, volume {AudioListener.volume}, "
			+ $"balls {Engine.scene.Count(g => g.layer == 8)}");
		// Only objects active in the hierarchy are listed, and only when their label text or
		// sprite name is non-empty.
		foreach (GameObject g in Engine.scene.Where(g => g.activeInHierarchy))
		{
			string text = g.GetComponent<UILabel>()?.text, sprite = g.GetComponent<UISprite>()?.spriteName;
			if (!string.IsNullOrEmpty(text)) Console.WriteLine($"  {g.name}: {text}");
			if (!string.IsNullOrEmpty(sprite)) Console.WriteLine($"  {g.name} sprite: {sprite}");
		}
		// GUI.labels holds the OnGUI labels of the last step; Distinct drops labels drawn more
		// than once.
		foreach (string label in GUI.labels.Distinct()) Console.WriteLine("  GUI: " + label);
	}

	/// <summary>
	/// Registers the object under each alias and under its own name; a key already in Scene is
	/// overwritten.
	/// </summary>
	static GameObject Make(string name, params string[] aliases)
	{
		GameObject g = new GameObject(name);
		foreach (string a in aliases.Append(name)) Scene[a] = g;
		return g;
	}

	// A plain UI object, as every other object that the game's fields name.
	static GameObject UI(string name)
	{
		// There is one object per name, so every field and alias that names it shares the same
		// object.
		if (Scene.TryGetValue(name, out GameObject g)) return g;
		g = Make(name);
		g.AddComponent<UILabel>();
		g.AddComponent<UISprite>();
		g.AddComponent<UIPlayTween>();
		g.AddComponent<TweenAlpha>().enabled = false;
		g.AddComponent<TweenPosition>().enabled = false;
		TweenColor color = g.AddComponent<TweenColor>();
		color.enabled = false;
		// Group 1 keeps the color tween out of UIPlayTween.Play, whose default group 0 plays only
		// the alpha and position tweens.
		color.tweenGroup = 1;
		// For example, "GameOverPanelScore" goes under GameOverPanel, PausePanel itself gets no
		// parent, and a name ending in TimeUP goes under TimeupPanel. UI(parent) creates the panel
		// if it does not exist yet.
		string parent = new[] { "PausePanel", "GameOverPanel" }.FirstOrDefault(p => name.StartsWith(p) && name != p)
			?? (name.EndsWith("TimeUP") ? "TimeupPanel" : null);
		if (parent != null) g.transform.parent = UI(parent).transform;
		// A new object starts active, so this call changes only the hidden names.
		g.SetActive(!hidden.Contains(name));
		return g;
	}

	static void Wire(MonoBehaviour b)
	{
		// Fills each public GameObject field that is still null with UI(fieldName), which is how
		// scene keys match the game's field names. Fields set before Wire runs, and fields of
		// other types, are left alone.
		foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.FieldType == typeof(GameObject) && f.GetValue(b) == null) f.SetValue(b, UI(f.Name));
	}

	static GameObject Ball(string tag)
	{
		// The prefab stays out of the scene so only its copies play. Layer 8 is what Show counts
		// as a ball.
		GameObject b = Engine.Prefab(tag);
		b.tag = tag;
		b.layer = 8;
		b.AddComponent<Rigidbody>();
		b.AddComponent<Collider>().radius = 1;
		return b;
	}

	static void Build(bool play)
	{
		// Each load gets a fresh map; Load has already destroyed the old scene's objects.
		Scene = new Dictionary<string, GameObject>();
		GameObject cam = Make("Main Camera", "MainCamera", "camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		EventManagerScript events = cam.AddComponent<EventManagerScript>();
		events.TipsMessage = new[] { "Swipe through the balls before they fall", "Keep away from the bombs", "A power-up lasts eight seconds" };
		cam.AddComponent<adscall>();
		cam.AddComponent<FrostEffect>();
		cam.AddComponent<Skybox>().material = new Material();
		cam.AddComponent<RotateSkybox>();
		cam.AddComponent<SGT_CameraFPS>();
		// TwoXGameObject also answers to Points2xGameObject, so two field names reach one object.
		Scene["Points2xGameObject"] = UI("TwoXGameObject");
		if (!play) UI("Sound");
		else
		{
			Make("Directional Light", "DirectionalLight").AddComponent<Light>().intensity = 0.5f;
			// There are nine clips, so valid PlayAudioclip indices run from 0 to 8.
			Make("AudioHandler").AddComponent<AudioHandlerScript>().m_arraudioclip =
				Enumerable.Range(0, 9).Select(i => new AudioClip { name = "clip" + i }).ToArray();
			ObjectiveHandler objectives = Make("ObjectiveHandler", "ObjectHandler", "ObjectHandlerGameObject").AddComponent<ObjectiveHandler>();
			objectives.numberOfObjectivesEnabled = 4;
			// Objectives 0 to 2 target 5 and objective 3 targets 20. Each gets its own grid object
			// with a matching label.
			objectives.Objective = Enumerable.Range(0, 4).Select(i => new Objective
				{ ballIndex = i, targetPoint = i < 3 ? 5 : 20, ObjectiveGameObject = ObjectiveObject(i, i < 3 ? 5 : 20) }).ToArray();

			GameObject trail = Make("Trail", "trailGameobject", "mouseTrail");
			GameObject swipe = Make("SwipeCollider", "ColliderCube", "mouseCapsule");
			swipe.AddComponent<Collider>().radius = 2.5f;
			CubeTrigger trigger = swipe.AddComponent<CubeTrigger>();
			swipe.AddComponent<CameraShake>().camTransform = cam.transform;
			GameObject goal = Make("Goal");
			goal.transform.position = new Vector3(0, 0, 60);
			goal.AddComponent<Collider>().radius = 20;
			goal.AddComponent<DestroyOtherScript>();
			UI("PointsGameObject").AddComponent<OnEnablePlayTween>();

			GameObject handlerObject = Make("GameHandler", "GCManagerScriptGameObject");
			GameHandler handler = handlerObject.AddComponent<GameHandler>();
			handlerObject.AddComponent<GCManagerScript>();
			handler.camera = cam.GetComponent<Camera>();
			handler.cameraTransform = cam.transform;
			string[] specials = { "Bomb", "PowerUp_LR", "PowerUp_SlowDown", "PowerUp_2X" };
			// Launcher i sits at x = 8i − 16 (from −16 to 16) with y = −20. Its x speed ranges
			// from 2.5 − 2i to 5.5 − 2i, so launcher 0 throws right (2.5 to 5.5) and launcher 4
			// throws left (−5.5 to −2.5). The fourth object cycles through the specials, so
			// launcher 4 gets Bomb again.
			handler.Launcher = Enumerable.Range(0, 5).Select(i => new BallLauncher
			{
				nameAndDescription = "launcher " + i,
				positionOfLauncher = new Vector3(i * 8 - 16, -20, 0),
				ObjectToLaunch = new[] { balls["0Ball"], balls["1Ball"], balls["2Ball"], balls[specials[i % 4]] },
				minVelocityX = 2.5f - i * 2, maxVelocityX = 5.5f - i * 2,
				VelocityY = 25, VelocityZ = 0.5f,
				minTimeInterval = 1, maxTimeInterval = 3, delay = i * 0.5f
			}).ToArray();
			// The swipe trigger and the event manager share one GameHandler.
			trigger.LauncherScheduler1 = events.LauncherScheduler1 = handler;
			Wire(trigger);
			Wire(handler);
		}
		// Wire runs after the assignments above so they are kept. In both scenes, the event
		// manager's remaining GameObject fields become UI objects.
		Wire(events);
	}

	// An objective's object, in the objective grid, with a label child that shows "earned/target".
	static GameObject ObjectiveObject(int index, int target)
	{
		GameObject o = Make("Objective" + index);
		// The label starts as "0/5" for a target of 5.
		o.transform.parent = UI("Grid").transform;
		o.AddComponent<TweenAlpha>().enabled = false;
		GameObject label = Make("Objective" + index + "Label");
		label.transform.parent = o.transform;
		label.AddComponent<UILabel>().text = "0/" + target;
		return o;
	}
}
