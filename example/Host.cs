// The host's part of the engine: turns typed commands into clicks, key presses and game time, and
// prints what is on screen. Tests drive the game through the same commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every command that acts ends with Step, so whatever it sets off, including a level it asks for,
/// has been built and started before the next line is read.
/// </summary>
public static class Host
{
	public static void Start(string scene)
	{
		Scenes.Register();
		Application.LoadLevel(scene);
		Step();
	}

	public static void Run(string line)
	{
		// Only the first word is split off, so the argument keeps its inner spaces: "set Game
		// Volume/Slider 0.5" gives the command "set" and the argument "Game Volume/Slider 0.5".
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
			case "":
				return;
			case "click":
			case "hover":
				GameObject go = Find(arg);
				if (go == null)
				{
					return;
				}
				// The camera here treats a screen point as world x and y, so putting the mouse at
				// the object's world position aims the raycast at it.
				Engine.mousePosition = go.transform.position;
				if (words[0] == "hover")
				{
					Step();
					return;
				}
				// NGUI: the object under the mouse when the button goes down gets OnClick.
				Physics.Raycast(Engine.mousePosition, Vector3.forward, out RaycastHit hit);
				// Mouse button 0 is down for the next frame only, so scripts polling
				// GetMouseButtonDown(0) see it in this Step. OnClick follows, and the second Step
				// lets Update react to what OnClick changed.
				Engine.Press(new KeyCode[0], 0);
				Step();
				// If the first frame deactivated the object that was hit, for instance by closing
				// its window, it gets no OnClick.
				if (hit.transform != null && hit.transform.gameObject.activeInHierarchy)
				{
					hit.transform.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				}
				Step();
				return;
			case "rclick":
				Engine.Press(new KeyCode[0], 1);
				Step();
				return;
			case "key":
				List<KeyCode> keys = new List<KeyCode>();
				// Every key named goes down in the same frame. Names match KeyCode
				// case-insensitively, so "key escape" works, and one unknown name drops the whole
				// command before any key is pressed.
				foreach (string k in arg.Split(' ', StringSplitOptions.RemoveEmptyEntries))
				{
					if (!Enum.TryParse(k, true, out KeyCode key))
					{
						Console.WriteLine("unknown key: " + k);
						return;
					}
					keys.Add(key);
				}
				Engine.Press(keys);
				Step();
				return;
			case "set":
				// The last space separates path from value: "set GameHints/Checkbox true" gives
				// the path "GameHints/Checkbox" and the value "true". With no space, cut is -1,
				// Find is never called and the command ends without a message.
				int cut = arg.LastIndexOf(' ');
				GameObject widget = cut > 0 ? Find(arg.Substring(0, cut)) : null;
				string value = arg.Substring(cut + 1);
				if (widget == null)
				{
					return;
				}
				if (widget.GetComponent<UISlider>() != null)
				{
					// Setting the value makes the widget send its message at once. A value that
					// does not parse throws out of Run.
					widget.GetComponent<UISlider>().sliderValue = float.Parse(value, CultureInfo.InvariantCulture);
				}
				else if (widget.GetComponent<UICheckbox>() != null)
				{
					widget.GetComponent<UICheckbox>().isChecked = bool.Parse(value);
				}
				else
				{
					Console.WriteLine(widget.name + " has no slider or checkbox");
				}
				Step();
				return;
			case "wait":
				// Seconds become whole frames, rounded up. With the default deltaTime of 1/16,
				// "wait 1" runs 16 frames and "wait 0.1" runs ceil(1.6) = 2. Zero or less runs
				// none, and a quit stops the loop early.
				int frames = (int)Math.Ceiling(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.deltaTime);
				for (int i = 0; i < frames && !Engine.quitRequested; i++)
				{
					Step();
				}
				return;
			case "show":
				GameObject shown = Find(arg);
				if (shown != null)
				{
					Show(shown, string.Empty);
				}
				return;
			case "board":
				Board();
				return;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return;
		}
	}

	/// <summary>Runs frames until a level asked for is loaded and its Start has run.</summary>
	private static void Step()
	{
		// A command that loads nothing takes exactly one frame. A load adds one more frame, and a
		// load asked for during that frame adds another.
		while (Engine.Frame())
		{
		}
	}

	/// <summary>An active object by name, or by a path of names below it ("GameHints/Checkbox").</summary>
	private static GameObject Find(string path)
	{
		// The first name is searched among all active objects at any depth. Each further name is
		// looked up only among the direct children of the one before, and a child that is inactive
		// counts as missing.
		string[] names = path.Split('/');
		GameObject go = GameObject.Find(names[0]);
		for (int i = 1; go != null && i < names.Length; i++)
		{
			Transform t = go.transform.FindChild(names[i]);
			go = t != null && t.gameObject.activeSelf ? t.gameObject : null;
		}
		if (go == null)
		{
			Console.WriteLine("no active object: " + path);
		}
		return go;
	}

	private static void Show(GameObject go, string indent)
	{
		// Prints one line per object with the state of the widgets it carries. Active children
		// follow, two spaces deeper; inactive ones are skipped along with their whole subtree.
		string s = indent + go.name;
		if (go.GetComponent<UILabel>() != null) s += " text=\"" + go.GetComponent<UILabel>().text + "\"";
		if (go.GetComponent<Text>() != null) s += " text=\"" + go.GetComponent<Text>().text + "\"";
		if (go.GetComponent<UISprite>() != null) s += " sprite=" + go.GetComponent<UISprite>().spriteName;
		if (go.GetComponent<UICheckbox>() != null) s += " checked=" + go.GetComponent<UICheckbox>().isChecked;
		if (go.GetComponent<UISlider>() != null) s += " value=" + Number(go.GetComponent<UISlider>().sliderValue);
		if (go.GetComponent<Blur>() != null) s += " blur=" + go.GetComponent<Blur>().enabled;
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null)
		{
			s += " clip=" + (audio.clip != null ? audio.clip.name : "none") + " volume=" + Number(audio.volume)
				+ (audio.isPlaying ? " playing" : " stopped");
		}
		Console.WriteLine(s);
		for (int i = 0; i < go.transform.childCount; i++)
		{
			if (go.transform.GetChild(i).gameObject.activeSelf)
			{
				Show(go.transform.GetChild(i).gameObject, indent + "  ");
			}
		}
	}

	private static string Number(float f)
	{
		// Always two decimals and a dot, whatever the culture, so 0.5 prints as "0.50".
		return f.ToString("0.00", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The cells on screen as a grid, three characters a cell: the digit or ".", then "#" for a
	/// fixed cell or "!" for a wrong one, then "*" for a selected (highlighted) one; then the hints.
	/// </summary>
	private static void Board()
	{
		List<GameObject> cells = Engine.ActiveObjects()
			.Where(go => go.GetComponent<cCellView2>() != null || go.GetComponent<cCellView>() != null).ToList();
		// Positions are rounded to three decimals so that float noise cannot split one column or
		// row in two. Rows are sorted by falling y, so the top row prints first.
		List<double> xs = cells.Select(c => Math.Round(c.transform.position.x, 3)).Distinct().OrderBy(v => v).ToList();
		List<double> ys = cells.Select(c => Math.Round(c.transform.position.y, 3)).Distinct().OrderBy(v => -v).ToList();
		string[,] grid = new string[ys.Count, xs.Count];
		List<string> hints = new List<string>();
		foreach (GameObject c in cells)
		{
			string num = c.transform.FindChild("Label_Num").GetComponent<UILabel>().text;
			// For example, a fixed 5 prints "5# " and an empty selected cell prints ". *". Filled
			// wins over Wrong when both are shown.
			grid[ys.IndexOf(Math.Round(c.transform.position.y, 3)), xs.IndexOf(Math.Round(c.transform.position.x, 3))] =
				(num == string.Empty ? "." : num)
				+ (IsOn(c, "Filled") ? "#" : IsOn(c, "Wrong") ? "!" : " ")
				+ (IsOn(c, "Selected") ? "*" : " ");
			if (IsOn(c, "Label_Hint"))
			{
				hints.Add(c.name + ":" + c.transform.FindChild("Label_Hint").GetComponent<UILabel>().text);
			}
		}
		for (int y = 0; y < ys.Count; y++)
		{
			string row = string.Empty;
			for (int x = 0; x < xs.Count; x++)
			{
				row += grid[y, x] ?? "   ";
			}
			Console.WriteLine(row.TrimEnd());
		}
		if (hints.Count > 0)
		{
			Console.WriteLine("hints " + string.Join(" ", hints));
		}
	}

	private static bool IsOn(GameObject cell, string child)
	{
		return cell.transform.FindChild(child).gameObject.activeSelf;
	}
}
