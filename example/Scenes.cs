// The host's part of the engine: the scenes' objects and the two prefabs that the scripts look up,
// built in code instead of the engine's scene files. Only what the scripts need: names,
// components, fields, positions (buttons in front of the board, each at a place of its own).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>Each board's quads at their block offsets (x, y), in cPuzzleGenerator's order.</summary>
	public static readonly Dictionary<string, int[]> Boards = new Dictionary<string, int[]>
	{
		["Classic"] = new[] { 0, 0 },
		["Double"] = new[] { 0, 0, 2, 2 },
		["Tripple"] = new[] { 0, 0, 1, 2, 2, 4 },
		["Trio"] = new[] { 0, 2, 1, 0, 2, 1 },
		["Sohei"] = new[] { 0, 2, 2, 0, 4, 2, 2, 4 },
		["Flower"] = new[] { 0, 1, 2, 1, 1, 0, 1, 2 },
		["Samurai"] = new[] { 0, 0, 0, 4, 4, 0, 4, 4, 2, 2 },
		["Cross"] = new[] { 0, 2, 2, 0, 4, 2, 2, 4, 2, 2 },
		["WindMill"] = new[] { 1, 0, 4, 1, 3, 4, 0, 3, 2, 2 },
	};

	/// <summary>
	/// Counts the clickables that Placed has set down in the scene being built. Each scene builder
	/// resets it to zero, so placement starts over with every scene.
	/// </summary>
	private static int s_slot;

	public static void Register()
	{
		// Each name is what Application.LoadLevel asks for. The builder runs at the end of that
		// frame, after the old objects have been removed.
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene("MainMenu", MainMenu);
		Engine.RegisterScene("Game", Game);
		Engine.RegisterScene("cGameManager", OlderGame);
		Engine.RegisterScene("cGame", FirstGame);

		// The prefab is taken out of the scene before its parts are added, so its scripts get no
		// Awake and it is never found or updated. Resources.Load("Cell") returns it, and
		// Instantiate wakes each copy.
		GameObject cell = Prefab("Cell");
		cell.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.1f);
		foreach (string name in new[] { "Filled", "Wrong", "Selected" })
		{
			Obj(name, cell).AddComponent<UISprite>().spriteName = name;
		}
		Obj("Label_Num", cell).AddComponent<UILabel>();
		Obj("Label_Hint", cell).AddComponent<UILabel>();
		// The overlays and the hint start hidden while Label_Num stays shown. Host's board
		// printout reads exactly these children.
		foreach (string name in new[] { "Filled", "Wrong", "Selected", "Label_Hint" })
		{
			cell.transform.FindChild(name).gameObject.SetActive(false);
		}

		GameObject music = Prefab("MusicManager");
		music.AddComponent<AudioSource>();
		music.AddComponent<cMusicManager>().m_music = new[] { Clip("Track1", 8), Clip("Track2", 10) };
	}

	private static void Intro()
	{
		Obj("Code").AddComponent<cIntro>();
		Obj("Quit Listener").AddComponent<cQuitListener>();
	}

	private static void MainMenu()
	{
		s_slot = 0;
		Shared(null);
		GameObject code = Obj("Code");
		GameObject main = Obj("WinMain");
		Button("Butt_ContinueGame", Obj("Top", main), code, "onStartGame", "continue");
		Button("Easy", main, code, "onStartGame", "0");
		Button("Medium", main, code, "onStartGame", "1");
		Button("Hard", main, code, "onStartGame", "2");
		GameObject modes = Obj("WinModes");
		foreach (string board in Boards.Keys)
		{
			// One mode button is made per board in Boards, each passing the board's name as its
			// value.
			Button(board, modes, code, "onMode", board);
		}
		Button("BackToMenu", modes, code, "onBackToMainMenu");
		GameObject exit = ExitWindow(code);
		Extended("Butt_exit", null, exit);

		// The script is added after everything else. AddComponent calls Awake at once, before the
		// fields below are set, while Start comes in the next frame and finds the objects and
		// fields in place. The other scene builders end the same way.
		cMainMenu menu = code.AddComponent<cMainMenu>();
		menu.m_mainMenuWindow = main;
		menu.m_modesWindow = modes;
		menu.m_exitWindow = exit;
	}

	private static void Game()
	{
		s_slot = 0;
		GameObject code = Obj("Code");
		GameObject window = Obj("GameWindow");
		foreach (KeyValuePair<string, int[]> board in Boards)
		{
			Board(window, board.Key, board.Value);
		}
		Timer();
		// The pad sits at z -2, in front of the placed buttons at -1. The raycast keeps the
		// smallest z, so where the two overlap the pad is hit.
		GameObject phone = Pad("Phone", null, code, "onPhone", 0.05f, -2f);
		phone.SetActive(false);
		GameObject menu = Obj("WinMenu");
		Button("Restart", menu, code, "onRestart");
		Button("MainMenu", menu, code, "onMainMenu");
		// This button carries both cButton and cButtonExtended, and an OnClick reaches both of
		// them.
		Button("ExitGame", menu, code, "onExitGame").AddComponent<cButtonExtended>().m_windows = new[] { menu };
		Shared(menu);
		// The menu is hidden only after Shared has put the settings button inside it.
		menu.SetActive(false);
		GameObject exit = ExitWindow(code);
		GameObject stats = Stats(code, "onRestart", "onMainMenu");

		cGameManager2 game = code.AddComponent<cGameManager2>();
		game.m_gameWindow = window.transform;
		game.m_phone = phone;
		game.m_victoryWindow = stats;
		game.m_exitWindow = exit;
		game.m_closeWhenOpenExitWindow = new[] { menu };
		game.m_exitButton = Extended("Menu", null, menu);
		game.m_victorySounds = new[] { Clip("Victory1", 2), Clip("Victory2", 3) };
	}

	/// <summary>The older 9x9 scene: cells placed in the scene, 64 units apart, in nine boxes.</summary>
	private static void OlderGame()
	{
		s_slot = 0;
		Shared(null);
		GameObject code = Obj("Code");
		// The field is scaled by 1/64, so the 64 local units between cells make one world unit.
		GameObject field = Obj("Field", null, -4f, 4f, 0f, 1f / 64f);
		GameObject cells = Obj("Cells", field);
		for (int box = 0; box < 9; box++)
		{
			GameObject boxGo = Obj("Box" + (box + 1), cells);
			for (int place = 0; place < 9; place++)
			{
				// Instantiate makes a root copy named "Cell(Clone)" and wakes it; the copy is then
				// moved under its box and renamed.
				GameObject cell = Object.Instantiate(Resources.Load("Cell")) as GameObject;
				cell.transform.SetParent(boxGo.transform);
				cell.name = "b" + (box + 1) + "_c" + (place + 1);
				// Boxes and places both count row by row in threes. Box index 4 (Box5) with place
				// 0 gives column 1*3+0 = 3 and row 3, so local (192, -192), which is world (-1, 1)
				// after the field's scale and offset.
				cell.transform.localPosition = new Vector3(64f * (box % 3 * 3 + place % 3), -64f * (box / 3 * 3 + place / 3), 0f);
			}
		}
		GameObject highlight = Obj("Highlight", field);
		foreach (string name in new[] { "Quad", "HLine", "Vline" })
		{
			Obj(name, highlight).AddComponent<UISprite>().spriteName = name;
		}
		GameObject frame = Obj("SelectFrame", field);
		frame.AddComponent<UISprite>().spriteName = "SelectFrame";
		// Under the scaled field, a step of 50 is about 0.78 world units, and z -100 lands at
		// about -1.56, in front of the buttons at -1.
		GameObject phone2 = Pad("Phone2", field, code, "onPhone2", 50f, -100f);
		phone2.SetActive(false);
		Timer();
		Button("Restart2", null, code, "onRestart2");
		Button("MainMenu2", null, code, "onMainMenu2");
		Button("ExitGame2", null, code, "onExitGame2");

		cGameManager game = code.AddComponent<cGameManager>();
		// Camera1 was built active by Shared just above. GameObject.Find sees only active objects,
		// so this line must follow Shared.
		game.m_camera = GameObject.Find("Camera1").GetComponent<Camera>();
		game.m_cellsContainer = cells.transform;
		game.m_cellsHighlight = highlight;
		game.m_cellSelectFrame = frame;
		// Both pads send the onPhone2 message. Phone1 stays shown, while Phone2 was hidden above.
		game.m_phones = new[] { Pad("Phone1", field, code, "onPhone2", 50f, -100f), phone2 };
		game.m_victoryWindow = Stats(code, "onRestart2", "onMainMenu2");
		game.m_victorySounds = new[] { Clip("Victory1", 2) };
	}

	/// <summary>The first prototype: the camera, the field that cGame fills, its victory window and tip.</summary>
	private static void FirstGame()
	{
		s_slot = 0;
		Obj("Camera1").AddComponent<Camera>();
		GameObject code = Obj("Code");
		GameObject field = Obj("GameField", null, -4f, 4f);
		GameObject stats = Obj("WinStats");
		Obj("Title", stats).AddComponent<UILabel>().text = "Victory!";
		Button("Done", stats, code, "onGameDone");
		stats.SetActive(false);

		cGame game = code.AddComponent<cGame>();
		game.m_gameField = field;
		game.m_windowVictory = stats;
		game.m_tipText = Obj("Tip").AddComponent<Text>();
	}

	/// <summary>Cameras, background and the settings window with the button that opens it.</summary>
	private static void Shared(GameObject settingsButtonParent)
	{
		GameObject camera = Obj("Camera1");
		camera.AddComponent<Camera>();
		camera.AddComponent<Blur>().enabled = false;
		Obj("Camera2").AddComponent<Camera>();
		Obj("Back1").AddComponent<UISprite>().spriteName = "Back1";

		GameObject win = Obj("WinSettings");
		Obj("Background", Obj("Theme", win)).AddComponent<UISprite>();
		// Each widget is a child of a group object named after its setting, which gives Host paths
		// such as "GameHints/Checkbox". The widget's messages go to the settings window.
		Widget<UICheckbox>(win, "GameHints", "Checkbox", "onShowHints");
		Widget<UISlider>(win, "Game Volume", "Slider", "onGameVolume");
		Widget<UISlider>(win, "Music Volume", "Slider", "onMusicVolume");
		Obj("Resolution", Obj("Resolution", win)).AddComponent<UILabel>();
		// Because the function name is empty, setting this checkbox sends nothing.
		Widget<UICheckbox>(win, "FullScreen", "Checkbox", string.Empty);
		Button("BackPrev", win, win, "onChangeBack", "-1");
		Button("BackNext", win, win, "onChangeBack", "1");
		Button("ResPrev", win, win, "onChangeResolutions", "-1");
		Button("ResNext", win, win, "onChangeResolutions", "1");
		Button("Apply", win, win, "onApply");
		Extended("SettingsClose", win, win);
		Extended("Settings", settingsButtonParent, win);
		win.SetActive(false);
	}

	private static void Widget<T>(GameObject win, string group, string name, string function) where T : UIValueWidget, new()
	{
		T widget = Obj(name, Obj(group, win)).AddComponent<T>();
		widget.eventReceiver = win;
		widget.functionName = function;
	}

	private static GameObject ExitWindow(GameObject code)
	{
		GameObject exit = Obj("WinExit");
		Button("ExitYes", exit, code, "onExitYes");
		Button("ExitNo", exit, code, "onExitNo");
		exit.SetActive(false);
		return exit;
	}

	private static void Timer()
	{
		GameObject timer = Obj("WinTimer");
		timer.AddComponent<cTimer>();
		Obj("Timer", timer).AddComponent<UILabel>();
	}

	/// <summary>The victory window: time, three titles (hidden) and two buttons.</summary>
	private static GameObject Stats(GameObject code, string restart, string mainMenu)
	{
		GameObject stats = Obj("WinStats");
		// The time label ends up at WinStats/Win/Time/Timer.
		Obj("Timer", Obj("Time", Obj("Win", stats))).AddComponent<UILabel>();
		GameObject title = Obj("tittle", stats);
		string[] titles = { "Correct!", "Well done!", "Solved!" };
		for (int i = 0; i < 3; i++)
		{
			GameObject t = Obj("t_vin" + (i + 1), title);
			t.AddComponent<UILabel>().text = titles[i];
			t.SetActive(false);
		}
		Button("WinRestart", stats, code, restart);
		Button("WinMainMenu", stats, code, mainMenu);
		stats.SetActive(false);
		return stats;
	}

	/// <summary>A board named like it, inactive: Grid, Cells, a row a grid row, a slot a cell.</summary>
	private static void Board(GameObject window, string name, int[] quads)
	{
		// The set is sorted by row, then by column, so rows come out in order and a cell that two
		// quads share is kept only once.
		SortedSet<(int y, int x)> cells = new SortedSet<(int y, int x)>();
		for (int q = 0; q < quads.Length; q += 2)
		{
			for (int i = 0; i < 81; i++)
			{
				// Each quad is 9x9 cells, starting at three times its block offset. Double's quads
				// (0, 0) and (2, 2) cover rows and columns 0 to 8 and 6 to 14, so the board has 81
				// + 81 - 9 = 153 cells.
				cells.Add((quads[q + 1] * 3 + i / 9, quads[q] * 3 + i % 9));
			}
		}
		// The board is scaled by 0.06 at (-0.6, 0.6), so slot (x, y) lands at world (0.06x - 0.6,
		// 0.6 - 0.06y).
		GameObject board = Obj(name, window, -0.6f, 0.6f, 0f, 0.06f);
		GameObject rows = Obj("Cells", Obj("Grid", board));
		GameObject row = null;
		foreach ((int y, int x) in cells)
		{
			// Because of the sort, a new row object starts exactly when y changes.
			if (row == null || row.name != "Row" + y)
			{
				row = Obj("Row" + y, rows);
			}
			// Each slot is named by its column and placed at (x, -y), so rows run downward.
			Obj("Slot" + x, row, x, -y);
		}
		board.SetActive(false);
	}

	/// <summary>A number pad: 1..9, "0" to clear and "-1" to close, in front of the board.</summary>
	private static GameObject Pad(string name, GameObject parent, GameObject code, string function, float step, float z)
	{
		GameObject pad = Obj(name, parent);
		// The pad has eleven buttons: 1 to 9 in a 3x3 block, 0 under the left column, and
		// NumClose, with the value "-1", under the right column.
		for (int n = 0; n <= 10; n++)
		{
			string value = n == 10 ? "-1" : string.Empty + n;
			// With step s, button 1 is at (-s, s), 5 at (0, 0), 9 at (s, -s), 0 at (-s, -2s) and
			// 10 at (s, -2s). Each box is 0.9 s wide, so neighbours do not overlap.
			float x = n == 0 ? -step : n == 10 ? step : (n - 1) % 3 * step - step;
			float y = n == 0 || n == 10 ? -2 * step : step - (n - 1) / 3 * step;
			GameObject b = Clickable(n == 10 ? "NumClose" : "Num" + n, pad, x, y, z, step * 0.9f);
			Receiver(b.AddComponent<cButton>(), code, function, value);
		}
		return pad;
	}

	private static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, float scale = 1f)
	{
		// The new object starts as a scene root; SetParent then moves it under the parent. The
		// position and scale set here are local.
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform);
		}
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = new Vector3(scale, scale, scale);
		return go;
	}

	private static GameObject Prefab(string name)
	{
		GameObject go = new GameObject(name);
		Engine.RegisterPrefab(name, go);
		return go;
	}

	private static AudioClip Clip(string name, int seconds)
	{
		// The clip is mono at 44100 samples a second, so its length is the given number of
		// seconds.
		return AudioClip.Create(name, seconds * 44100, 1, 44100, false);
	}

	private static GameObject Clickable(string name, GameObject parent, float x, float y, float z, float size)
	{
		GameObject go = Obj(name, parent, x, y, z);
		// The box's depth of 0.1 plays no part in the raycast, which checks only x and y.
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, 0.1f);
		return go;
	}

	/// <summary>A clickable object at a place of its own, away from the board.</summary>
	private static GameObject Placed(string name, GameObject parent)
	{
		s_slot++;
		// The counter is incremented first, so slot 1 is at (11, 10) and slot 12 at (12, 11), ten
		// to a row. Every slot is at z -1, in front of the board.
		return Clickable(name, parent, 10f + s_slot % 10, 10f + s_slot / 10, -1f, 0.9f);
	}

	private static GameObject Button(string name, GameObject parent, GameObject target, string function, string value = "")
	{
		GameObject go = Placed(name, parent);
		Receiver(go.AddComponent<cButton>(), target, function, value);
		return go;
	}

	private static void Receiver(cButton button, GameObject target, string function, string value)
	{
		button.m_target = target;
		button.m_functionName = function;
		button.m_value = value;
	}

	private static GameObject Extended(string name, GameObject parent, GameObject window)
	{
		GameObject go = Placed(name, parent);
		// This button gets only cButtonExtended, with no cButton, and the one window given.
		go.AddComponent<cButtonExtended>().m_windows = new[] { window };
		return go;
	}
}
