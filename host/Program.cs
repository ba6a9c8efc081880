// The host that Unity would be: it builds each scene's objects with the fields set in the editor,
// runs frames and takes the player's input as typed commands, one a line, from standard input.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game's scripts with no display: Build fills each scene, Engine.Frame advances game
/// time, and Run turns each input line into one action on scene objects, which it looks up by name
/// through Find.
/// </summary>
static class Program
{
	// The public fields, static ones too, that `set` writes and `show` prints.
	const BindingFlags Fields = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>
	/// Sets up culture, scenes and the build hook before the first load, then handles one command a
	/// line until standard input ends.
	/// </summary>
	static void Main ()
	{
		// With the invariant culture, "0.5" parses the same on every machine, and printed vectors
		// and colours use a dot.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Gives 16 scenes: index 0 is "Menu" and 1 to 15 are "Level1" to "Level15". Build and
		// LoadScene work with these indices.
		SceneManager.scenes = new[] { "Menu" }.Concat (Enumerable.Range (1, 15).Select (i => "Level" + i)).ToArray ();
		// Engine.Load calls this for the first scene and again for every scene a script later asks
		// for.
		Engine.build = Build;
		Engine.Load (0);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				// A token is either a double-quoted run, which may hold spaces, or a run of
				// non-space characters, with its quotes trimmed. For example, set Label1 text
				// "Level 1" gives set, Label1, text and Level 1. A blank line gives no tokens.
				Run (Regex.Matches (line, "\"[^\"]*\"|\\S+").Select (m => m.Value.Trim ('"')).ToArray ());
			} catch (Exception e) {
				// Find, ColliderOf and Enum.Parse report problems as ArgumentException, so their
				// message is printed. Other errors, such as a missing token, a bad number or an
				// unknown field, print the generic line.
				Console.WriteLine (e is ArgumentException ? e.Message : "Cannot do: " + line);
			}
		}
	}

	static void Run (string[] a)
	{
		// An empty token array gives null, so a blank line does nothing.
		switch (a.FirstOrDefault ()) {
		case null:
			break;
		case "wait":
			// Converts seconds to frames of fixedDeltaTime (0.02 s). For example, wait 1 runs 50
			// frames, and wait 0.01 rounds 0.5 to 0, so it runs none.
			for (int i = (int)Math.Round (float.Parse (a[1]) / Time.fixedDeltaTime); i > 0; i--) {
				Engine.Frame ();
			}
			break;
		case "click":
			// Goes through Button.Click, so a button that is inactive or not interactable ignores
			// the click.
			Find (a[1]).GetComponent<Button> ().Click ();
			break;
		case "send":
			// The message argument is a float when there are four tokens, a Vector3 when there are
			// six, and null otherwise.
			Find (a[1]).SendMessage (a[2], a.Length == 4 ? float.Parse (a[3]) : a.Length == 6 ? new Vector3 (float.Parse (a[3]), float.Parse (a[4]), float.Parse (a[5])) : null);
			break;
		case "enter":
			// Calls OnTriggerEnter on every script of the first object, passing the second
			// object's collider. Unlike send, it logs nothing when no script receives the call.
			Engine.Send (Find (a[1]), "OnTriggerEnter", ColliderOf (a[2]));
			break;
		case "collide":
			Collider other = ColliderOf (a[2]);
			// The single contact sits at the other object's position and has an upward normal.
			ContactPoint contact = new ContactPoint { point = other.transform.position, normal = Vector3.up };
			Engine.Send (Find (a[1]), "OnCollisionEnter", new Collision { collider = other, contacts = new[] { contact } });
			break;
		case "hold":
			// Key names are matched without regard to case. The set ignores a key that is already
			// held.
			CF2Input.held.Add (Enum.Parse<KeyCode> (a[1], true));
			break;
		case "release":
			CF2Input.held.Remove (Enum.Parse<KeyCode> (a[1], true));
			break;
		case "stick":
			// "left" picks LeftStick and any other word picks RightStick. These sticks exist only
			// in Level15, so in other scenes Find fails.
			Find (a[1] == "left" ? "LeftStick" : "RightStick").GetComponent<TouchController> ().axes[a[2]] = float.Parse (a[3]);
			break;
		case "set":
			// Checks the object's components in order, starting with Transform, for a public field
			// with exactly this name. The first component that has it wins. If none has it, First
			// throws and the generic error is printed.
			var target = Find (a[1]).components.Select (c => (c, field: c.GetType ().GetField (a[2], Fields))).First (t => t.field != null);
			// A GameObject field takes the name of a scene object. Other fields go through
			// Convert.ChangeType, which handles strings, numbers and bools but throws for types
			// such as Vector3 or Color.
			target.field.SetValue (target.c, target.field.FieldType == typeof (GameObject) ? Find (a[3]) : Convert.ChangeType (a[3], target.field.FieldType));
			break;
		case "show" when a.Length == 1:
			// Prints only active objects, starting from each root.
			Engine.objects.Where (o => o.transform.parent == null).ToList ().ForEach (o => Tree (o, ""));
			break;
		case "show":
			GameObject shown = Find (a[1]);
			Console.WriteLine (shown.name + ": active=" + shown.activeInHierarchy);
			Console.WriteLine ("  position=" + shown.transform.position + " rotation=" + shown.transform.rotation + " scale=" + shown.transform.localScale);
			// Lists public fields only, so properties such as Button.onClick are not shown.
			foreach (Component c in shown.components.Where (c => !(c is UnityEngine.Transform))) {
				var fields = c.GetType ().GetFields (Fields);
				Console.WriteLine ("  " + c.GetType ().Name + ": " + string.Join (", ", fields.Select (f => f.Name + "=" + Text (f.GetValue (c)))));
			}
			break;
		default:
			Console.WriteLine ("No command " + a[0]);
			break;
		}
	}

	// Scene objects, active first; a prefab is not in the scene.
	static GameObject Find (string name) => Engine.objects.Where (o => o.name == name).OrderBy (o => !o.activeInHierarchy).FirstOrDefault () ?? throw new ArgumentException ("No object " + name);

	/// <summary>
	/// Objects made by Solid, and ObjectDetector, are the ones that carry a Collider.
	/// </summary>
	static Collider ColliderOf (string name) => Find (name).GetComponent<Collider> () ?? throw new ArgumentException (name + " has no collider");

	/// <summary>
	/// The string case must come before IEnumerable, because a string is also a sequence of
	/// characters. Unity objects print their name, and a null value falls through to "null".
	/// </summary>
	static string Text (object value) => value switch {
		UnityEngine.Object o => o.name,
		string s => "\"" + s.Replace ("\n", "\\n") + "\"",
		IEnumerable e => "[" + string.Join (", ", e.Cast<object> ().Select (Text)) + "]",
		_ => value?.ToString () ?? "null",
	};

	/// <summary>
	/// An inactive object is skipped together with its whole subtree. Each level of depth adds two
	/// spaces of indent.
	/// </summary>
	static void Tree (GameObject o, string indent)
	{
		if (o.activeInHierarchy) {
			Console.WriteLine (indent + o.name);
			o.transform.children.ForEach (c => Tree (c.gameObject, indent + "  "));
		}
	}

	/// <summary>
	/// Index 0 builds the menu and every other index builds the same level layout.
	/// </summary>
	static void Build (int index)
	{
		Debug.Log ("Loaded scene " + index + " " + SceneManager.scenes[index]);
		if (index == 0) {
			Menu ();
		} else {
			Level (index);
		}
	}

	/// <summary>
	/// Sets the parent before the position, so x, y and z are world coordinates. This is why CCTV's
	/// children are given world positions near (30, 3, 0).
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject o = new GameObject (name);
		o.transform.parent = parent?.transform;
		o.transform.position = new Vector3 (x, y, z);
		return o;
	}

	/// <summary>
	/// Returns the same object so the call can be chained. Scripts on an inactive object do not
	/// start, and Find prefers active objects.
	/// </summary>
	static GameObject Hidden (GameObject o)
	{
		o.SetActive (false);
		return o;
	}

	// Prefabs are assets, not scene objects: only Instantiate puts copies of them in the scene.
	static GameObject Prefab (string name)
	{
		GameObject o = new GameObject (name);
		Engine.objects.Remove (o);
		return o;
	}

	static Button Button (GameObject parent, string name, Action onClick)
	{
		Button b = Make (name, parent).AddComponent<Button> ();
		b.onClick = onClick;
		return b;
	}

	/// <summary>
	/// Gives the object a collider so that enter and collide can name it as the other object.
	/// </summary>
	static GameObject Solid (string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject o = Make (name, null, x, y, z);
		o.AddComponent<Collider> ();
		return o;
	}

	/// <summary>
	/// The image starts fully transparent black.
	/// </summary>
	static void Fade ()
	{
		GameObject fade = Make ("Fade");
		fade.AddComponent<Image> ().color = new Color (0, 0, 0, 0);
		fade.AddComponent<Fading> ();
	}

	/// <summary>
	/// Both menu scripts share the Menu object. MenuUI and LevelSelect start hidden.
	/// </summary>
	static void Menu ()
	{
		GameObject menu = Make ("Menu");
		SceneLoader loader = menu.AddComponent<SceneLoader> ();
		MainMenuNewOne splash = menu.AddComponent<MainMenuNewOne> ();
		splash.guiTexture1 = menu.AddComponent<GUITexture> ();
		splash.globalPrefab = Prefab ("Global");
		loader.MenuUI = Hidden (Make ("MenuUI"));
		Button (loader.MenuUI, "Play", loader.LevelSelect);
		Button (loader.MenuUI, "RateUs", loader.RateUs);
		Button (loader.MenuUI, "MoreApps", loader.MoreApps);
		loader.levelSelectUI = Hidden (Make ("LevelSelect"));
		GameObject grid = Make ("Grid", loader.levelSelectUI);
		// Makes buttons Level1 to Level14.
		for (int i = 1; i < 15; i++) {
			// Copies the loop variable so each click lambda keeps its own level number. Capturing
			// i itself would give every button the final value, 15.
			int level = i;
			Button button = Button (grid, "Level" + i, () => loader.LoadLevel (level));
			// Clicks are ignored until interactable is set to true, for example with the set
			// command.
			button.interactable = false;
			Make ("Label" + i, button.gameObject).AddComponent<Text> ().text = "Level " + i;
			Make ("Lock" + i, button.gameObject);
		}
		// Back has no parent, so it stays active while LevelSelect is hidden.
		loader.backButton = Button (null, "Back", loader.backButtonClick).gameObject;
		loader.LoadingPanel = Make ("LoadingPanel");
		Fade ();
	}

	static void Level (int index)
	{
		GameObject gameplay = Make ("Gameplay");
		MenuGamePlay menu = gameplay.AddComponent<MenuGamePlay> ();
		gameplay.AddComponent<AnalyticsTrackScript> ();
		menu.WelcomeMenu = Make ("Welcome", gameplay);
		menu.instructionsMenu = Make ("Instructions", gameplay);
		GameObject instructions = Make ("InstructionsText", menu.instructionsMenu);
		menu.InstructionsText = instructions.AddComponent<Text> ();
		instructions.AddComponent<AudioSource> ();
		Button (menu.instructionsMenu, "Continue", menu.WelcomePanelContinueClick);
		// The lambda reads menu.ResumeMenu when the button is clicked, so it gets the panel
		// assigned a few lines below.
		menu.PauseBtn = Button (gameplay, "PauseBtn", () => {
			menu.OnClickPause ();
			menu.ResumeMenu.SetActive (true);
		}).gameObject;
		menu.ResumeMenu = Make ("ResumeMenu", gameplay);
		Make ("GameInstructions", menu.ResumeMenu).AddComponent<Text> ();
		Button (menu.ResumeMenu, "Resume", () => {
			menu.OnClickPause ();
			menu.ResumeMenu.SetActive (false);
		});
		Button (menu.ResumeMenu, "Quit", menu.LoadMainMenu);
		menu.gameOverPanel = Hidden (Make ("GameOver", gameplay));
		Button (menu.gameOverPanel, "Home", menu.LoadMainMenu);
		menu.customControls = Make ("Controls", gameplay);
		menu.minimap = Make ("Minimap", gameplay);
		menu.healthBar = Make ("HealthBar", gameplay);
		Make ("bar", menu.healthBar).AddComponent<Image> ();
		GameObject loading = Make ("Loading");
		loading.AddComponent<Text> ();
		loading.AddComponent<LoadingText> ().Loadingtext = loading;
		// The player has a collider, so it can be the other object in enter and collide.
		menu.Player = Solid ("FPS Player", 0, 1, 0);
		menu.Player.AddComponent<FPSPlayer> ();
		Fade ();
		menu.AdsController = Make ("UnityAds");
		menu.AdsController.AddComponent<UnityAdsScript> ();
		Make ("GAv4").AddComponent<GoogleAnalyticsV4> ();
		// The exit sits 120 units along z from the player's start.
		Solid ("Exit", 0, 0, 120).AddComponent<LevelClearScript> ();
		GameObject cctv = Make ("CCTV", null, 30, 3, 0);
		cctv.AddComponent<Animator> ();
		CctvScript camera = Make ("Camera", cctv, 30, 3, 0).AddComponent<CctvScript> ();
		camera.ExplosionParticle = Prefab ("Explosion");
		camera.cctvPrefab = Prefab ("BrokenCCTV");
		Make ("ExplosionPoint", cctv, 30, 4, 0);
		Make ("Base", cctv, 30, 3, 0);
		GameObject detector = Make ("ObjectDetector", cctv, 30, 3, 0);
		detector.AddComponent<Collider> ();
		detector.AddComponent<CameraViewObjectsDetector> ();
		Make ("AppleTree", null, -5, 0, 5).AddComponent<AppleScript> ().Apple = Prefab ("Apple");
		Make ("Lion", null, -8, 0, 12).AddComponent<LionScript> ().Beef = Prefab ("Beef");
		GameObject wolf = Make ("Wolf", null, 5, 0, 5);
		wolf.AddComponent<Animator> ();
		wolf.AddComponent<AnimalScript> ().player = menu.Player;
		Solid ("SoldierTrigger", 0, 0, 60);
		menu.PanelLock = Make ("LHPanelLockMedium");
		// Only Level15 gets the helicopter and its course.
		if (index == 15) {
			Heli ();
		}
	}

	static void Heli ()
	{
		GameObject heli = Make ("Heli", null, 0, 2, 20);
		heli.tag = "Player";
		// Kinematic, so the engine's physics step never moves the helicopter.
		heli.AddComponent<Rigidbody> ().isKinematic = true;
		heli.AddComponent<Collider> ();
		simpleHeliController h = heli.AddComponent<simpleHeliController> ();
		h.helibody = Make ("helibody", heli, 0, 2, 20).transform;
		h.heliCenter = Make ("heliCenter", heli, 0, 1.5f, 20).transform;
		h.firePos = Make ("firePos", heli, 0, 3, 20).transform;
		h.waterFallPos = Make ("waterFallPos", heli, 0, 1, 20).transform;
		// Root objects with these exact names are the ones the stick command looks up.
		h.left_touch_controller = Make ("LeftStick").AddComponent<TouchController> ();
		h.right_touch_controller = Make ("RightStick").AddComponent<TouchController> ();
		h.otherAudioSource = heli.AddComponent<AudioSource> ();
		h.crashSound = new AudioClip { name = "Crash" };
		h.firePrefab = Prefab ("Fire");
		h.firePrefab1 = Prefab ("FireOnImpact");
		h.waterPrefab = Prefab ("Splash");
		h.boundaryTex = Prefab ("BoundaryMark");
		h.ringIndicateArrow = Hidden (Make ("RingArrow"));
		h.maxEngineForce = 10;
		h.maxAngle = 10;
		h.tiltSpeed = 1;
		h.maxHeight = 129.4f;
		Solid ("Ground").tag = "Course";
		Solid ("Rock", 10, 0, 30);
		Solid ("LOC", 0, 20, 200);
		Solid ("Nighttime Water", -30, 0, 40);
		// Runs while the scene is being built, before any script's Start.
		h.SetupPlane (heli.transform, new[] { Solid ("pointCol", 0, 30, 80).transform });
	}
}
