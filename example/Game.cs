// The start. This program plays the part of Unity, the host that loads these scripts: it builds the
// first scene's objects and, as each scene is loaded, that scene's objects, named as the scripts
// Find them (missing art is a blank placeholder: a renderer with nothing to draw); then it runs
// frames of 0.02 s and reads commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The static constructor fills Engine.scenes before Main runs; Boot then builds the first scene,
/// and Command turns each input line into input state, messages and frames, returning any text to
/// print.
/// </summary>
public static class Game {
	/// <summary>
	/// A command's text either ends with its own newline or is empty, so Write adds none; the loop
	/// stops at end of input.
	/// </summary>
	public static void Main() {
		Boot("PlayerPrefs.txt");
		string line;
		while ((line = Console.ReadLine()) != null) Console.Write(Command(line));
	}

	/// <summary>
	/// Each name is a key that Engine.Frame looks up once Application.LoadLevel has asked for it; a
	/// level with no builder throws KeyNotFoundException there.
	/// </summary>
	static Game() {
		Register("Menu_Title", () => Buttons(Menu<MenuTtitle>(), "Click_Play", "Click_Manual", "Click_Hiscore", "Click_Option"));
		Register("Menu_Manual", () => Buttons(Menu<MenuManual>(), "Click_GoTitle"));
		Register("Menu_HiScore", HiScore);
		Register("Menu_Achivement", Achivement);
		Register("Menu_Option", Option);
		Register("StageA", Stage);
	}

	static void Register(string name, Action build) {
		// The load is printed straight to standard output, ahead of any later show, and only then
		// are the scene's objects built.
		Engine.scenes[name] = () => { Console.WriteLine("loaded " + name); build(); };
	}

	/// <summary>The first scene: its objects stay across loads. Then the title.</summary>
	public static void Boot(string prefsFile) {
		// Reset comes first so the object list is empty and PlayerPrefs hold the file's values
		// before any script below is added and its Awake runs.
		Engine.Reset(prefsFile);
		GameObject sound = new GameObject("zFoxSoundManager");
		sound.AddComponent<zFoxSoundManager>();
		sound.AddComponent<Startup>();
		new GameObject("zFoxAppNeverSleep").AddComponent<zFoxAppNeverSleep>();
		new GameObject("zFoxFadeFilter").AddComponent<zFoxFadeFilter>();
		Application.LoadLevel("Menu_Title");
		// Frame one runs Start on the boot scripts and at its end builds Menu_Title; frame two
		// runs Start on the title's scripts.
		Frames(2);
	}

	public static string Command(string line) {
		// Runs of spaces are skipped, so a blank line yields no words and falls to the empty case.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Invariant culture, so 0.5 parses the same everywhere; a missing or non-numeric argument
		// throws and ends the program.
		float Number(int index) { return float.Parse(word[index], CultureInfo.InvariantCulture); }
		switch (word.Length > 0 ? word[0] : "") {
		case "": return "";
		case "show": return Show();
		// The count is truncated: frames 2.9 runs two frames, and zero or a negative count runs
		// none.
		case "frames": Frames((int)Number(1)); return "";
		// Only x changes, and it holds for every later frame until the next tilt, as the axis
		// value below does.
		case "tilt": Input.acceleration.x = Number(1); return "";
		case "axis": Input.horizontal = Number(1); return "";
		case "click":
			// Only root objects are searched, each through its active children; the first matching
			// button that is active in the hierarchy wins, e.g. click Click_Play reaches the
			// button under the MenuTtitle root.
			MenuObject_Button button = Engine.Objects.Where(o => o.transform.parent == null).Select(o => MenuObject_Button.FindMessage(o, word[1])).FirstOrDefault(b => b && b.gameObject.activeInHierarchy);
			if (!button) return "no button " + word[1] + "\n";
			// The button relays its message upwards to the menu script on its parents, with itself
			// as the argument.
			button.SendMessage("OnMouseUpAsButton");
			// A scene that this loads starts in the next frame.
			Frames(2);
			return "";
		case "drag":
			// For example, drag BGM 0.25 puts the mouse at 0.25 × 640 = 160 px, which OnMouseDrag
			// turns back into 0.25; a fraction outside 0..1 is clamped there.
			MenuObject_Slidebar slider = Active<MenuObject_Slidebar>().FirstOrDefault(s => s.label == word[1]);
			if (!slider) return "no slider " + word[1] + "\n";
			Input.mousePosition = new Vector3(Number(2) * Screen.width, 0, 0);
			slider.SendMessage("OnMouseDrag");
			Frames(1);
			return "";
		case "swipe":
			// Pressed, moved in ten steps, released: one frame each.
			Input.mousePosition = new Vector3(Screen.width / 2, 0, 0);
			Input.mousePressed = Input.mouseHeld = true;
			Frames(1);
			Input.mousePressed = false;
			for (int i = 0; i < 10; i++) {
				// Each step moves a tenth of the distance, e.g. swipe 100 goes 330, 340 … 420 over
				// ten frames while the button stays held.
				Input.mousePosition.x += Number(1) / 10;
				Frames(1);
			}
			Input.mouseHeld = false;
			Input.mouseReleased = true;
			Frames(1);
			// Clearing it keeps the frames that follow from seeing a second release.
			Input.mouseReleased = false;
			return "";
		default: return "unknown command " + word[0] + "\n";
		}
	}

	public static void Frames(int count) {
		// Each frame advances Time by Engine.step, 0.02 s, so frames 50 is one second of game
		// time.
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	static System.Collections.Generic.IEnumerable<T> Active<T>() where T : Component {
		// Takes the first T of each object active in the hierarchy; Where(c => c) uses Object's
		// bool conversion to drop objects that have none.
		return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c);
	}

	/// <summary>What the screen would show.</summary>
	public static string Show() {
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		// Texts whose grandparent is named Stage are left out, and ?. lets root objects and their
		// direct children through; a colour is added only when some channel differs from pure
		// white.
		foreach (TextMesh text in Active<TextMesh>().Where(t => t.transform.parent?.parent?.name != "Stage")) {
			s.AppendLine("text " + text.name + ": " + text.text + (text.color.Equals(Color.white) ? "" : " " + text.color));
		}
		foreach (MenuObject_Slidebar slider in Active<MenuObject_Slidebar>()) s.AppendLine(string.Format(CultureInfo.InvariantCulture, "slider {0} {1:F2}", slider.label, slider.curosorPosition.x));
		// Stars and forms come from all objects, so hidden ones are listed too, with activeSelf
		// telling which.
		foreach (GameObject star in Engine.Objects.Where(o => o.name.StartsWith("AStar"))) s.AppendLine(star.name + (star.activeSelf ? " shown" : " hidden"));
		foreach (GameObject form in Engine.Objects.Where(o => o.name.StartsWith("MenuForm"))) s.AppendLine(form.name + " at " + form.transform.position);
		// Find sees only active objects, so the player lines appear only while StageA's Player
		// exists.
		GameObject player = GameObject.Find("Player");
		if (player) {
			s.AppendLine("player at " + player.transform.position);
			s.AppendLine(string.Format("SpeedMark shown {0}, PlayerLife shown {1}", Marks("SpeedMark"), Marks("PlayerLife")));
			// The tilt is the z Euler angle held in the camera's rotation.
			s.AppendLine(string.Format(CultureInfo.InvariantCulture, "camera at {0} tilt {1:F1}", Camera.main.transform.position, Camera.main.transform.rotation.eulerAngles.z));
		}
		// instance was set when Boot added the filter; alpha 1.00 means fully covered.
		Color fade = zFoxFadeFilter.instance.color;
		s.AppendLine(string.Format(CultureInfo.InvariantCulture, "fade {0} covered {1:F2}", fade, fade.a));
		// Sounds are read from the boot object, which stays across loads; a source counts only
		// while isPlaying is true, so PlayOneShot sounds never appear.
		foreach (AudioSource sound in GameObject.Find("zFoxSoundManager").GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying)) {
			s.AppendLine(string.Format(CultureInfo.InvariantCulture, "sound {0} volume {1:F2}", sound.clip.name, sound.volume));
		}
		s.AppendLine("sleepTimeout " + Screen.sleepTimeout);
		return s.ToString();
	}

	/// <summary>How many of name1..name5 are shown.</summary>
	public static int Marks(string name) {
		// Counts enabled SpriteRenderers on name1 to name5, e.g. three enabled of five gives 3; if
		// one is missing or inactive, Find returns null and GetComponent throws.
		return Enumerable.Range(1, 5).Count(i => GameObject.Find(name + i).GetComponent<SpriteRenderer>().enabled);
	}

	/// <summary>
	/// The parent is set before the position, so x and y are world coordinates: MenuFormB, at 15
	/// under a menu at the origin, gets local x 15.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// The root is named after the script type, and the script's Awake runs before any button is
	/// added under it.
	/// </summary>
	static Transform Menu<T>() where T : MonoBehaviour, new() {
		GameObject menu = new GameObject(typeof(T).Name);
		menu.AddComponent<T>();
		return menu.transform;
	}

	/// <summary>Each button is labelled with its message, less "Click_", and named after it.</summary>
	static void Buttons(Transform parent, params string[] messages) {
		// Substring(6) drops the six letters of Click_, so Click_Play is labelled Play; a message
		// shorter than six letters throws.
		foreach (string message in messages) {
			GameObject go = Make(message, parent);
			go.AddComponent<TextMesh>().text = message.Substring(6);
			go.AddComponent<MenuObject_Button>().message = message;
		}
	}

	static void Labels(string format, int count) {
		// One root text per number, e.g. Label_HiScore{0} with 10 gives Label_HiScore1 to
		// Label_HiScore10; a format without {0} and a count of 1 gives the name as it is.
		for (int i = 1; i <= count; i++) Make(string.Format(format, i)).AddComponent<TextMesh>();
	}

	static void HiScore() {
		Buttons(Menu<MenuHiScore>(), "Click_Title", "Click_Next");
		Labels("Label_HiScore{0}", 10);
		Labels("Label_Height{0}", 10);
	}

	static void Achivement() {
		Buttons(Menu<MenuAchivement>(), "Click_Prev");
		for (int i = 1; i <= 10; i++) Make("AStar" + i).AddComponent<SpriteRenderer>();
	}

	static void Option() {
		Transform menu = Menu<MenuOption>();
		Labels("Label_SaveDataDate", 1);
		Transform formA = Make("MenuFormA", menu).transform;
		Buttons(formA, "Click_LPF", "Click_BGMPlay", "Click_SEPlay", "Click_SaveDataReset", "Click_Title");
		// In their first frame each slider's Start sends Slidebar_Init up through MenuFormA to the
		// MenuOption root.
		foreach (string label in new[] { "BGM", "SE", "LPF" }) Make("Slidebar_" + label, formA).AddComponent<MenuObject_Slidebar>().label = label;
		Buttons(Make("MenuFormB", menu, 15).transform, "Click_Yes", "Click_No");
	}

	/// <summary>A prefab: kept under an inactive holder, so that only its clones take part.</summary>
	static T Prefab<T>(Transform holder, string name, float radius = 0) where T : Component, new() {
		GameObject go = Make(name, holder);
		// The collider is added before T, so it already exists when T's Awake runs.
		if (radius > 0) go.AddComponent<CircleCollider2D>().radius = radius;
		return go.AddComponent<T>();
	}

	static void Stage() {
		Make("Main Camera", null, 0, 3).AddComponent<Camera>();
		Transform prefabs = Make("Prefabs").transform;
		// The holder is made inactive before any prefab is added, so objects under it are skipped
		// by Start, Update, physics and Find.
		prefabs.gameObject.SetActive(false);

		GameObject player = Make("Player", null, 0, 1);
		Make("Circle", player.transform).AddComponent<SpriteRenderer>();
		Make("Particle", player.transform).AddComponent<ParticleSystem>().gameObject.AddComponent<Renderer>();
		Player script = player.AddComponent<Player>();
		player.AddComponent<Animator>();
		player.AddComponent<zFoxInputAccelatorLPF>();
		player.AddComponent<Rigidbody2D>();
		// Only the player has a Rigidbody2D, so its 0.2 circle alone is moved and tested for
		// overlap against every other live circle.
		player.AddComponent<CircleCollider2D>().radius = 0.2f;
		// Material(Shader) names each material after the shader, and the initializer then renames
		// it Star1 to Star4.
		script.starMaterial = Enumerable.Range(1, 4).Select(i => new Material(Shader.Find("Sprites/Default")) { name = "Star" + i }).ToArray();
		script.starDestroy = Particle(prefabs, "StarDestroy");
		script.RippleDestroy = Particle(prefabs, "RippleDestroy");
		script.EnemyDestroy = Particle(prefabs, "EnemyDestroy");

		StageCreater creater = Make("Stage").AddComponent<StageCreater>();
		// This is the player's first Renderer, so the player's renderer shortcut returns it;
		// Circle's sprite sits on a child.
		creater.Player = player.AddComponent<SpriteRenderer>();
		creater.Stars = Enumerable.Range(1, 4).Select(i => Prefab<SpriteRenderer>(prefabs, "Star" + i, 0.2f)).ToArray();
		foreach (SpriteRenderer star in creater.Stars) {
			star.gameObject.AddComponent<Star>();
			star.gameObject.AddComponent<Animator>();
		}
		creater.Ripple = new[] { Prefab<SpriteRenderer>(prefabs, "Ripple", 0.2f) };
		creater.Enemys = new[] { Prefab<SpriteRenderer>(prefabs, "EnemyA1", 0.2f) };
		creater.Enemys[0].gameObject.AddComponent<EenemyA1>();
		creater.goLine = Prefab<LineRenderer>(prefabs, "HeightLine");
		// HeightLine sits at the origin, so HeightText's local offset is (-2.7, 0.2), and a clone
		// of HeightLine carries a copy of this child.
		Make("HeightText", creater.goLine.transform, -2.7f, 0.2f).AddComponent<TextMesh>();

		Make("HUD_ScoreText").AddComponent<TextMesh>();
		Make("HUD_HeightText").AddComponent<TextMesh>();
		for (int i = 1; i <= 5; i++) {
			Make("SpeedMark" + i).AddComponent<SpriteRenderer>();
			Make("PlayerLife" + i).AddComponent<SpriteRenderer>();
		}
		Make("DeadLine").AddComponent<LineRenderer>();

		StarBackCreater back = Make("StarBackCreater").AddComponent<StarBackCreater>();
		back.goStarLine = Prefab<LineRenderer>(prefabs, "StarLine").gameObject;
		back.goStarLine.AddComponent<StarBack>();
		Make("zFoxAppNeverSleepThisScene").AddComponent<zFoxAppNeverSleepThisScene>();
	}

	static ParticleSystem Particle(Transform holder, string name) {
		ParticleSystem particle = Prefab<ParticleSystem>(holder, name);
		particle.gameObject.AddComponent<Renderer>();
		return particle;
	}
}
