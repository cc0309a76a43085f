// The host's part of Unity's player, for the engine's stand-in in stubs/: builds the title and mall
// scenes in code the way the editor would hold them, loads the title, then runs a frame for each
// line of standard input (see README). Art is blank: a texture is only its name.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	static Texture2D[] digits, start, life;
	static Texture[] buffIcons, treasureBanners, anitaBanners;
	static Transform soundYab, soundStart, soundJump, soundPay, soundCreditcard, soundYa, soundOhya, soundha, soundHurt, barrier, gradeKeeper;

	public static void Main(string[] args) {
		// A seed given as the first argument replaces the generator in UnityEngine.Random before
		// anything draws from it, so the same input replays the same run. Without an argument,
		// that class keeps a generator made without a seed.
		if (args.Length > 0) UnityEngine.Random.seed = int.Parse(args[0]);
		Start();
		// Each line of standard input is one Step. The loop ends at the end of input, and no frame
		// runs after the last line.
		string line;
		while ((line = Console.ReadLine()) != null) Step(line);
	}

	/// <summary>Makes the assets, registers both scenes and loads the title.</summary>
	public static void Start() {
		// With an empty prefix, the digit textures are named "0" to "9", so a slot's texture name
		// is the digit it shows. The tests read scores back this way.
		digits = Textures("", 10);
		start = new[] { Texture("start"), Texture("startPressed") };
		life = new[] { Texture("lifeEmpty"), Texture("lifeFull") };
		buffIcons = Textures("buff", 5);
		treasureBanners = Textures("treasure", 5);
		anitaBanners = Textures("anita", 5);
		// These are made before any scene is built, while Application.building is false, so they
		// never enter Application.objects. They stay off the screen and out of every frame until a
		// script clones them with Instantiate.
		soundYab = Prefab<soundKillerex>("soundYab");
		soundStart = Prefab<soundKiller>("soundStart");
		soundJump = Prefab<soundKiller>("soundJump");
		soundPay = Prefab<soundKiller>("soundPay");
		soundCreditcard = Prefab<soundKiller>("soundCreditcard");
		soundYa = Prefab<soundKiller>("soundYa");
		soundOhya = Prefab<soundKiller>("soundOhya");
		soundha = Prefab<soundKiller>("soundha");
		soundHurt = Prefab<statusHurtCount>("soundHurt");
		gradeKeeper = Prefab<hightestPoint>("gradeKeeper");
		// Items 0-3 are obstacles, 4-10 the seven goods, 11 the treasure.
		barrier = Prefab<itemCreate>("barrier");
		// The tag is copied into each clone, so GameObject.FindGameObjectsWithTag("barrier") finds
		// the barriers that have been placed.
		barrier.gameObject.tag = "barrier";
		// The twelve items are plain objects with only a Transform, made outside a scene like the
		// prefab, so only their clones can show. For example, i = 6 gives "good2" and i = 11 gives
		// "treasure".
		barrier.GetComponent<itemCreate>().itemList = Enumerable.Range(0, 12)
			.Select(i => new GameObject(i < 4 ? "obstacle" + i : i < 11 ? "good" + (i - 4) : "treasure").transform).ToArray();
		Application.AddScene("title", Title);
		Application.AddScene("mall", Mall);
		// LoadLevel only records the name. EndFrame then builds the title and runs its scripts'
		// Awake and Start, with no Update, so the first input line finds a woken scene.
		Application.LoadLevel("title");
		Application.EndFrame();
	}

	/// <summary>One line of input: a frame with that input, a number of idle frames, or the screen as text.</summary>
	public static void Step(string line) {
		// Runs of spaces give no empty words, so a blank or all-space line has no first word. It
		// lands in case null and runs one idle frame.
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (word.FirstOrDefault()) {
		case null:
			break;
		case "show":
			// Returning here skips the frame at the end, so "show" never advances the game.
			Console.Write(Application.Show());
			return;
		case "wait":
			// Counting down to 2 leaves one frame for the shared Application.Frame below, so "wait
			// 5" runs five frames in all. "wait 1" and "wait 0" each run one frame, and a missing
			// count throws.
			for (int i = int.Parse(word[1]); i > 1; i--) Application.Frame();
			break;
		case "click":
			// EndFrame clears mouseUp, so the release lasts this frame only, while the position
			// stays for later frames. "move" changes the position without a release.
			Input.mouseUp = true;
			Input.mousePosition = new Vector3(Number(word[1]), Number(word[2]), 0);
			break;
		case "move":
			Input.mousePosition = new Vector3(Number(word[1]), Number(word[2]), 0);
			break;
		case "touch":
			// The phase word is matched ignoring case, so "began" parses as TouchPhase.Began. The
			// touch is cleared when this frame ends.
			Input.touches.Add(new Touch { phase = Enum.Parse<TouchPhase>(word[1], true), position = new Vector2(Number(word[2]), Number(word[3])) });
			break;
		default:
			// Every word is a key, so "A D" presses both in the same frame. If any word is not a
			// KeyCode, the line is reported and no frame runs.
			foreach (string key in word) {
				if (!Enum.TryParse(key, true, out KeyCode code)) {
					Console.WriteLine("unknown input: " + line);
					return;
				}
				Input.keys.Add(code);
			}
			break;
		}
		Application.Frame();
	}

	static void Title() {
		// The background is at z 0 and the button at z 1. Show lists GUI textures by ascending z,
		// so the button comes after the background.
		GUITexture background = Gui("background", new Vector3(0.5f, 0.5f, 0), new Rect(-317, -185.5f, 634, 371), Texture("title"));
		titleScript title = background.gameObject.AddComponent<titleScript>();
		title.buttonStart = Gui("buttonStart", new Vector3(0.5f, 0.5f, 1), new Rect(-60, -120, 120, 40), start[0]);
		title.soundYab = soundYab;
		title.gradeKeeper = gradeKeeper;
		title.startPic = start;
		title.pointNum = digits;
		title.pointSpace = Row("best", 8, new Vector3(0.5f, 0.5f, 1), 70, -60);
	}

	static void Mall() {
		// These objects join the scene because EndFrame sets Application.building while it calls
		// this builder.
		Transform camera = new GameObject("Main Camera").transform;
		camera.position = new Vector3(0, 3, -6);
		GameObject cube = new GameObject("Cube");
		// The cube starts inactive, and the Anita child with it. None of the scripts added to it
		// below get Awake, Start or Update until the cube is activated, and GameObject.Find cannot
		// see it until then.
		cube.SetActive(false);
		Transform anita = new GameObject("Anita").transform;
		anita.gameObject.AddComponent<Animation>();
		// The position is set before parenting. The parent setter keeps world positions, so Anita
		// stays at y 0.855 under the cube.
		anita.position = new Vector3(0, 0.855f, 0);
		anita.parent = cube.transform;
		Transform[] plates = Enumerable.Range(0, 5).Select(i => new GameObject("Plate" + i).transform).ToArray();
		// The plates lie 9 units apart along z, at 0, 9, 18, 27 and 36.
		for (int i = 0; i < 5; i++) plates[i].position = new Vector3(0, 0, 9 * i);

		// The list's slots and OK button are its children, so they hide with it.
		GUITexture list = Gui("GUIcheckList", new Vector3(0.5f, 0.5f, 2), new Rect(-200, -150, 400, 300), Texture("checkList"));
		checkListScript check = list.gameObject.AddComponent<checkListScript>();
		check.checkList = list;
		check.itemNum = digits;
		// There are seven slots, one for each good, spaced 50 pixels apart from x -170. Each
		// starts on the "0" texture and is a child of the list.
		check.itemSpace = Enumerable.Range(0, 7).Select(i => Gui("item" + i, new Vector3(0.5f, 0.5f, 3), new Rect(-170 + 50 * i, 0, 30, 40), digits[0], list.transform)).ToArray();
		check.buttonOK = Gui("buttonOK", new Vector3(0.5f, 0.5f, 3), new Rect(-50, -130, 100, 40), Texture("ok"), list.transform);
		// The tutorial is not a child of the list. At z 4 it comes after the list's parts in
		// Show's order.
		check.guitutorial = Gui("tutorial", new Vector3(0.5f, 0.5f, 4), new Rect(-317, -185.5f, 634, 371), Texture("tutorial"));
		check.moneyTitle = Gui("moneyTitle", new Vector3(0, 1, 1), new Rect(10, -40, 60, 30), Texture("money"));
		check.cube = check.player = cube;
		// At x 5 both banners fall outside the 0 to 1 range that Show draws, so they stay off
		// screen until moved. They start with no texture, which Show prints as "-".
		check.guiTreasure = new[] { Gui("anitaBanner", new Vector3(5, 0.5f, 2), new Rect(), null), Gui("treasureBanner", new Vector3(5, 0.5f, 2), new Rect(), null) };
		check.picAnita = anitaBanners;
		check.picTreasure = treasureBanners;

		playerControl player = cube.AddComponent<playerControl>();
		player.Anita = anita;
		player.CameraP = camera;
		player.soundJump = soundJump;
		player.soundStart = soundStart;
		player.playerPosList = new[] { new Vector3(-1, 0, 0), new Vector3(0, 0, 0), new Vector3(1, 0, 0) };
		player.moneyNum = player.pointNum = digits;
		player.lifeStatus = life;
		player.moneySpace = Row("money", 5, new Vector3(0, 1, 1), 170, -40);
		// The three life slots hang from the right edge at -130, -90 and -50 pixels, and all start
		// full.
		player.lifeSpace = Enumerable.Range(0, 3).Select(i => Gui("life" + i, new Vector3(1, 1, 1), new Rect(-130 + 40 * i, -40, 30, 30), life[1])).ToArray();
		player.pointSpace = Row("point", 8, new Vector3(0.5f, 1, 1), 70, -40);
		hitTest hit = cube.AddComponent<hitTest>();
		hit.playerCast = anita;
		hit.CameraP = camera;
		hit.soundPay = soundPay;
		hit.soundHurt = soundHurt;
		hit.soundCreditcard = soundCreditcard;
		hit.checkList = list.transform;
		hit.soundYa = soundYa;
		buffEffect buff = cube.AddComponent<buffEffect>();
		buff.picStatusAnita = buffIcons;
		buff.guiStatusAnita = Gui("buffIcon", new Vector3(0, 1, 1), new Rect(200, -100, 100, 100), null);
		sceneSpin spin = cube.AddComponent<sceneSpin>();
		spin.Plate = plates;
		spin.barrierList = new[] { barrier };

		// The game-over panel stays hidden until the run ends.
		GUITexture panel = Gui("gameOver", new Vector3(0.5f, 0.5f, 6), new Rect(-200, -150, 400, 300), Texture("gameOver"));
		// While the panel is inactive, it also hides the button, score slots and badge parented to
		// it, because activeInHierarchy checks each parent.
		panel.gameObject.SetActive(false);
		player.buttonBacktoMenu = panel;
		backtomenuScript back = panel.gameObject.AddComponent<backtomenuScript>();
		back.buttonBacktoMenu = Gui("buttonBack", new Vector3(0.5f, 0.5f, 7), new Rect(-60, -130, 120, 40), Texture("back"), panel.transform);
		back.Cube = cube.transform;
		back.pointBG = Gui("scoreBackground", new Vector3(0.5f, 0.5f, 7), new Rect(-120, -20, 240, 60), Texture("score"), panel.transform);
		back.pointSpace = Row("score", 8, new Vector3(0.5f, 0.5f, 8), 70, -5, panel.transform);
		back.pointHightest = Gui("bestBadge", new Vector3(0.5f, 0.5f, 10), new Rect(60, 50, 100, 40), Texture("newBest"), panel.transform);
		// The title and the panel get the same gradeKeeper prefab.
		back.gradeKeeper = gradeKeeper;
		back.soundOhya = soundOhya;
		back.soundha = soundha;
	}

	static GUITexture Gui(string name, Vector3 position, Rect inset, Texture texture, Transform parent = null) {
		GameObject g = new GameObject(name);
		g.transform.position = position;
		// The parent is set after the position. Setting a parent keeps the world position, so the
		// given position is where the texture stays.
		g.transform.parent = parent;
		GUITexture gui = g.AddComponent<GUITexture>();
		gui.pixelInset = inset;
		gui.texture = texture;
		return gui;
	}

	/// <summary>Digit slots, slot 0 (the ones) rightmost; made left to right, so the screen reads them in order.</summary>
	static GUITexture[] Row(string name, int count, Vector3 position, float x, float y, Transform parent = null) {
		GUITexture[] row = new GUITexture[count];
		// Slot i sits 20 pixels left of slot i-1: with count 8 and x 70, slot 0 is at 70 and slot
		// 7 at -70. Counting down creates slot 7 first, and Show's stable ordering by z keeps
		// creation order among equal z.
		for (int i = count - 1; i >= 0; i--) row[i] = Gui(name + i, position, new Rect(x - 20 * i, y, 20, 30), digits[0], parent);
		return row;
	}

	/// <summary>
	/// AddComponent needs the new() constraint. Because Start calls this before any scene is built,
	/// the object is a template, not a scene object.
	/// </summary>
	static Transform Prefab<T>(string name) where T : Component, new() {
		GameObject g = new GameObject(name);
		g.AddComponent<T>();
		return g.transform;
	}

	static Texture2D Texture(string name) {
		// A texture carries nothing but its name, which Show prints and the tests compare.
		return new Texture2D { name = name };
	}

	static Texture2D[] Textures(string name, int count) {
		return Enumerable.Range(0, count).Select(i => Texture(name + i)).ToArray();
	}

	static float Number(string text) {
		// The invariant culture makes "634.5" parse the same way under any system locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
