// Plays the engine's part for the scripts of src/: builds the Intro and Play scenes in code, runs frames of
// 1/60 s, turns typed moves into input, and checks contacts in their plainest form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Static state read by Frame, Contacts and Status and set by the scene builders. It is not cleared
/// when a scene goes; a destroyed object then compares equal to null, which is how the checks below
/// tell that a scene is gone.
/// </summary>
public static class Program {
	/// <summary>
	/// Used squared, 0.0625, against the squared X and Z distance: an item 0.2 away touches, one
	/// 0.3 away does not.
	/// </summary>
	private const float contactRadius = 0.25f;
	private const string moves = "moves: wait S, tap, drag ROW PIXELS, key A|S|Escape, restart, sound";

	private static Image fadeImage;
	private static GameObject player;
	private static float fallSpeed;
	/// <summary>
	/// Last frame's contacts; enter and exit messages go out only when a frame's sets differ from
	/// these.
	/// </summary>
	private static HashSet<Collider> over = new HashSet<Collider>(), touching = new HashSet<Collider>();

	/// <summary>
	/// Build order: Intro is index 0 and Play index 1 for LoadScene(int).
	/// </summary>
	static Program () {
		SceneManager.scenes.Add(("Intro", BuildIntro));
		SceneManager.scenes.Add(("Play", BuildPlay));
	}

	public static void Main () {
		Begin();
		Console.WriteLine(Status());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Console.WriteLine(Move(line));
		}
	}

	// A launch: the engine cleared and Intro loaded.
	public static void Begin () {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset();
		// LoadScene only marks Intro as pending; this frame builds it at its end, and its scripts'
		// Start runs in the next frame.
		SceneManager.LoadScene("Intro");
		Frame();
	}

	public static string Move (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.FirstOrDefault()) {
			case "wait":
				// Seconds are rounded to frames: wait 0.4 runs 24 frames, wait 5.1 runs 306, and
				// zero or less runs none.
				for (int i = (int)Math.Round(float.Parse(words[1]) * 60); i > 0; i--) {
					Frame();
				}
				break;
			case "tap":
				// Engine.Frame clears mouseDown, so only the first of the two frames sees the
				// press.
				Input.mouseDown = true;
				Frame();
				Frame();
				break;
			case "drag":
				Drag(int.Parse(words[1]), float.Parse(words[2]));
				break;
			case "key":
				// Case is ignored, and an unknown name throws ArgumentException. The key is down
				// for one frame and up in the next.
				KeyCode key = Enum.Parse<KeyCode>(words[1], true);
				Input.keysDown.Add(key);
				Frame();
				Input.keysUp.Add(key);
				Frame();
				break;
			case "restart":
			case "sound":
				if (UIScoreControl.MyInstance == null) {
					return "no Play scene";
				}
				if (words[0] == "restart") {
					UIScoreControl.MyInstance.FuncReStart();
				} else {
					UIScoreControl.MyInstance.FuncChangeSoundControl();
				}
				Frame();
				break;
			default:
				return moves;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException) {
			return moves;
		}
		return Status();
	}

	// The active tile of the row z = ROW.
	public static Transform Tile (int row) {
		// Only active tiles count, and z is rounded, so 2.9999 is row 3. An empty row makes First
		// throw.
		return Object.FindObjectsOfType<RoadTouchControl>().First(t => Math.Round(t.transform.position.z) == row).transform;
	}

	// Presses on the tile of the row and moves the pointer sideways over five frames.
	private static void Drag (int row, float pixels) {
		// Input never calls the tile's mouse handlers, so they are sent directly, with the pointer
		// starting over the tile.
		GameObject tile = Tile(row).gameObject;
		Input.mousePosition = Camera.main.WorldToScreenPoint(tile.transform.position);
		Input.mouseDown = true;
		tile.SendMessage("OnMouseDown");
		Frame();
		for (int i = 0; i < 5; i++) {
			// Five equal steps: drag 2 50 moves the pointer 10 pixels a frame, 50 in all.
			Input.mousePosition.x += pixels / 5;
			tile.SendMessage("OnMouseDrag");
			Frame();
		}
	}

	private static void Frame () {
		Engine.Frame();
		// In Intro the player is unset, or destroyed from an earlier launch, and compares equal to
		// null, so no contacts are checked.
		if (player != null) {
			Contacts();
		}
	}

	// The player is over a tile or the start block while its X and Z lie in that one-unit square and it has not
	// fallen, and touches an obstacle, fruit or tree within a small radius.
	private static void Contacts () {
		Vector3 p = player.transform.position;
		Collider body = player.GetComponent<Collider>();
		HashSet<Collider> nowOver = new HashSet<Collider>(), nowTouching = new HashSet<Collider>();
		foreach (Collider other in Object.FindObjectsOfType<Collider>().Where(c => c != body)) {
			Vector3 q = other.transform.position;
			if (other.GetComponent<RoadTouchControl>() != null || other.GetComponent<StartObjectAddScore>() != null) {
				// The bounds are inclusive: a player at x 0.3 and a tile at x -0.2 differ by
				// exactly 0.5 and still count. Below y 0 nothing is over, so a fall never ends on
				// a tile.
				if (Math.Abs(p.x - q.x) <= 0.5f && Math.Abs(p.z - q.z) <= 0.5f && p.y >= 0) {
					nowOver.Add(other);
				}
			} else if ((p.x - q.x) * (p.x - q.x) + (p.z - q.z) * (p.z - q.z) < contactRadius * contactRadius) {
				nowTouching.Add(other);
			}
		}
		// Only tiles and the start block go into over, so the else branch is the start block.
		// Hidden objects get no exit.
		foreach (Collider left in over.Except(nowOver).Where(c => c.gameObject.activeInHierarchy)) {
			if (left.GetComponent<RoadTouchControl>() != null) {
				left.gameObject.SendMessage("OnTriggerExit", body);
			} else {
				left.gameObject.SendMessage("OnCollisionExit", new Collision(player));
			}
		}
		// A tree is solid; obstacles and fruits are triggers.
		foreach (Collider hit in nowTouching.Except(touching)) {
			bool solid = hit.gameObject.tag == "Dal";
			player.SendMessage(solid ? "OnCollisionEnter" : "OnTriggerEnter", solid ? new Collision(hit.gameObject) : hit);
			hit.gameObject.SendMessage(solid ? "OnCollisionEnter" : "OnTriggerEnter", solid ? new Collision(player) : body);
		}
		over = nowOver;
		touching = nowTouching;
		// Over nothing, the player falls.
		if (!player.GetComponent<Rigidbody>().isKinematic && nowOver.Count == 0) {
			fallSpeed += 9.8f * Time.deltaTime;
			player.transform.position = p - new Vector3(0, fallSpeed * Time.deltaTime, 0);
		}
	}

	// One line: scene, game time, then the fade in Intro, or in Play the texts, the player, the tiles by row
	// (! an obstacle's X, * a fruit's X) and the trees near the player's path (Z:X).
	public static string Status () {
		string line = $"{SceneManager.GetActiveScene().name} t={Time.time:F2}";
		UIScoreControl ui = UIScoreControl.MyInstance;
		// Intro's Image is destroyed when Play loads and then compares equal to null, so past
		// Intro this branch is skipped.
		if (fadeImage != null) {
			return line + $" fade={fadeImage.color.a:F2}";
		} else if (ui == null) {
			return line;
		}
		GameObject button = ui.soundControlButton;
		line += $" score='{ui.scoreTest.text}' final='{ui.finalScoreTest.text}' top='{ui.topScoreTest.text}'"
			+ $" message={(ui.startMessageObj.activeSelf ? "on" : "off")} button={(button.activeSelf ? "on" : "off")}:{button.GetComponent<Image>().sprite.name}"
			+ $" player={player.transform.position} pools={LandControll.MyInstance.LandStack.Count}/{LandControll.MyInstance.DalStack.Count} tiles";
		foreach (RoadTouchControl tile in Object.FindObjectsOfType<RoadTouchControl>().OrderBy(t => t.transform.position.z)) {
			line += $" {Math.Round(tile.transform.position.z)}:{tile.transform.position.x:F2}";
			// Children 4 to 10 are Land's obstacle and fruits; only active ones print, so '
			// 3:0.40!0.45' is row 3 at x 0.40 with an obstacle at x 0.45.
			for (int i = 4; i < 11; i++) {
				Transform item = tile.transform.GetChild(i);
				if (item.gameObject.activeSelf) {
					line += (i == 4 ? "!" : "*") + item.position.x.ToString("F2");
				}
			}
		}
		line += " trees";
		foreach (DalReSet tree in Object.FindObjectsOfType<DalReSet>().Where(t => Math.Abs(t.transform.position.x - player.transform.position.x) < 0.5f)) {
			line += $" {tree.transform.position.z:F2}:{tree.transform.position.x:F2}";
		}
		return line;
	}

	private static void BuildIntro () {
		fadeImage = new GameObject("FadeImage").AddComponent<Image>();
		fadeImage.color = new Color(0, 0, 0, 1);
		new GameObject("UIFadeManager").AddComponent<UIFadeManager>().fadeImage = fadeImage;
	}

	private static void BuildPlay () {
		// The engine wakes nothing while a builder runs, so every field set below is in place
		// before any Awake or OnEnable.
		player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<Rigidbody>();
		player.AddComponent<Animator>();
		player.AddComponent<Collider>();
		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.speed = 1;
		movement.compareYPosition = -1;
		fallSpeed = 0;
		over.Clear();
		touching.Clear();

		GameObject startBlock = new GameObject("StartBlock");
		startBlock.AddComponent<Collider>();
		startBlock.AddComponent<StartObjectAddScore>();

		GameObject mainCamera = new GameObject("Camera") { tag = "MainCamera" };
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<CameraMovement>().player = player;
		new GameObject("Follower").AddComponent<FollowPlayer>().player = player;

		LandControll lands = new GameObject("LandControll").AddComponent<LandControll>();
		// A prefab stays out of the scene: nothing in it runs or is found, only its copies.
		lands.initialLandGenerate = 8;
		lands.land = Engine.Prefab(Land());
		// Components added after Prefab still belong to the template, since Prefab only flags it.
		lands.dal = Engine.Prefab(new GameObject("Dal") { tag = "Dal" });
		lands.dal.AddComponent<Collider>();
		lands.dal.AddComponent<DalReSet>();

		GameObject sound = new GameObject("SoundManager");
		sound.AddComponent<AudioSource>();
		SoundManager sounds = sound.AddComponent<SoundManager>();
		sounds.bonusSound = new AudioClip { name = "bonus" };
		sounds.ohSound = new AudioClip { name = "oh" };
		sounds.ohhhhSound = new AudioClip { name = "ohhhh" };

		UIScoreControl ui = new GameObject("UIScoreControl").AddComponent<UIScoreControl>();
		ui.startMessageObj = new GameObject("StartMessage");
		ui.soundControlButton = new GameObject("SoundButton");
		ui.soundControlButton.AddComponent<Image>();
		ui.scoreTest = new GameObject("Score").AddComponent<Text>();
		ui.finalScoreTest = new GameObject("FinalScore").AddComponent<Text>();
		ui.topScoreTest = new GameObject("TopScore").AddComponent<Text>();
		ui.soundAllowImage = new Sprite { name = "SoundOn" };
		ui.soundNotAllowImage = new Sprite { name = "SoundOff" };

		GameObject menu = new GameObject("Menu");
		menu.AddComponent<Animator>();
		menu.AddComponent<GameOverAnimationControl>();
		new GameObject("AdManager").AddComponent<AdManager>();
		new GameObject("QuitApplication").AddComponent<QuitApplication>();
		new GameObject("JustCheck").AddComponent<JustCheck>();

		LightControl lights = new GameObject("LightControl").AddComponent<LightControl>();
		lights.light01 = Lamp("Light1");
		lights.light02 = Lamp("Light2");
		lights.light03 = Lamp("Light3");
		lights.color11 = new Color(1, 0.9f, 0.8f);
		lights.color21 = new Color(1, 0.8f, 0.6f);
		lights.color31 = new Color(0.9f, 0.9f, 1);
		lights.color12 = new Color(0.5f, 0.6f, 1);
		lights.color22 = new Color(0.4f, 0.4f, 0.8f);
		lights.color32 = new Color(0.7f, 0.5f, 0.9f);
	}

	// A one-unit tile: children 0-3 disappearance effects, 4 an obstacle, 5-10 fruits, all hidden until rolled.
	private static GameObject Land () {
		GameObject land = new GameObject("Land");
		land.AddComponent<Collider>();
		land.AddComponent<RoadTouchControl>();
		// One effect template serves all six fruits, and the tile's copies too, since component
		// copies are shallow.
		GameObject bonus = Engine.Prefab(new GameObject("BonusEffect"));
		bonus.AddComponent<PSDestroyed>();
		for (int i = 0; i < 11; i++) {
			GameObject child = new GameObject(i < 4 ? "Effect" : i == 4 ? "Obstacle" : "Fruit");
			child.transform.SetParent(land.transform);
			// Nothing has been awoken yet, so hiding a child here calls no OnDisable.
			child.SetActive(false);
			if (i >= 4) {
				child.AddComponent<Collider>();
			}
			if (i == 4) {
				child.tag = "Obstacle";
			} else if (i > 4) {
				FruitsRoted fruit = child.AddComponent<FruitsRoted>();
				fruit.bonusParticleSystem = bonus;
				// True for fruits 6, 8 and 10, false for 5, 7 and 9.
				fruit.isRotedYAxis = i % 2 == 0;
			}
		}
		return land;
	}

	private static GameObject Lamp (string name) {
		GameObject lamp = new GameObject(name);
		lamp.AddComponent<Light>();
		return lamp;
	}
}
