/*
 * Plays the Game scene through Play's typed commands and reads the board back as three-character
 * cells: a digit or '.', then '#' for fixed or '!' for wrong, then '*' for selected. These tests
 * share cGlobal and the save file under Play.Data, so each one first sets the flags it reads, such
 * as hints or difficulty. Steps that end the process run in a process of their own through
 * Play.Process.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The Game scene: new games, play, saved game, menu, timer, group editor, analytics.</summary>
public class GameTests
{
	/// <summary>
	/// A solved 9x9 grid written row by row. With its first two digits dropped, it becomes the
	/// number line of a hand-written save.
	/// </summary>
	private const string Standard = "1,2,3,4,5,6,7,8,9,4,5,6,7,8,9,1,2,3,7,8,9,1,2,3,4,5,6,2,3,4,5,6,7,8,9,1,5,6,7,8,9,1,2,3,4,"
		+ "8,9,1,2,3,4,5,6,7,3,4,5,6,7,8,9,1,2,6,7,8,9,1,2,3,4,5,9,1,2,3,4,5,6,7,8";

	[Fact]
	public void NewGameOnEveryBoardIsClearedByDifficultyWithFixedGivensAndHints()
	{
		cGlobal.m_isShowHints = true;
		int difficulty = 0;
		foreach (string board in Scenes.Boards.Keys)
		{
			Play.Start("MainMenu", "click " + new[] { "Easy", "Medium", "Hard" }[difficulty], "click " + board);
			List<string> cells = Play.Cells();
			// Free cells are the cell count times one minus the given share, cut to an int. The
			// given share is 0.44 less 0.07 per difficulty step. For example, 81 cells at Easy
			// give (int)(81 * 0.56) = 45 free cells and 36 givens.
			int free = (int)(cells.Count * (1f - (0.44f - 7f * difficulty / 100f)));

			Assert.Equal(cells.Count - free, cells.Count(c => c[1] == '#' && c[0] != '.'));
			Assert.Equal(free, cells.Count(c => c == ".  "));
			Assert.Equal(free, Play.Hints().Count);
			difficulty = (difficulty + 1) % 3;
		}
	}

	[Fact]
	public void PlaySelectsMarksConflictsClearsClosesAndWins()
	{
		cGlobal.m_isShowHints = true;
		// The header is Classic, difficulty 0, 12 seconds. The number line lacks the leading
		// "1,2", so cells 0 and 1 are empty. The flags line leaves those two unfixed and fixes the
		// other 79.
		File.WriteAllText(Play.Data + "/continue.txt", "Classic,0,12\n0,0" + Standard.Substring(3) + "\nFalse,False"
			+ string.Concat(Enumerable.Repeat(",True", 79)) + "\n");
		Play.Start("MainMenu", "click Butt_ContinueGame", "click 0");

		List<string> cells = Play.Cells();
		// Selecting cell 0 marks its row (0 to 8), its column (multiples of 9) and the rest of its
		// box (10, 11, 19, 20).
		Assert.Equal(new[] { 10, 11, 19, 20 }.Concat(Enumerable.Range(0, 9)).Concat(Enumerable.Range(1, 8).Select(i => i * 9)).OrderBy(i => i),
			Enumerable.Range(0, 81).Where(i => cells[i][2] == '*'));
		Assert.Equal(". *", cells[0]);
		Assert.True(GameObject.Find("Phone").transform.position.x > GameObject.Find("0").transform.position.x);

		Play.Run("click Num3");
		// Column 0 already holds every digit but 1, so 3 shows as wrong and the cell loses its
		// hint.
		Assert.Equal("3! ", Play.Cells()[0]);
		Assert.False(Play.Hints().ContainsKey("0"));
		Play.Run("click 0", "click Num0");
		Assert.Equal(".  ", Play.Cells()[0]);
		Assert.Equal("1", Play.Hints()["0"]);
		Assert.Contains("no active object: Phone", Play.Run("click 0", "click NumClose", "show Phone"));
		Assert.Contains("no active object: WinMenu", Play.Run("click 0", "key Escape", "show Phone", "show WinMenu"));

		Play.Run("click 0", "click Num1");
		Assert.Equal("1  ", Play.Cells()[0]);
		Assert.Null(GameObject.Find("WinStats"));
		string output = Play.Run("click 1", "click Num2", "wait 2", "show WinStats", "show WinTimer", "click Menu", "show WinMenu");
		Assert.Contains("[audio] play Victory1\n[audio] play Victory2", output);
		// The game resumed at 12 seconds, so WinStats reads 00:1x. WinTimer must show the same
		// text, and Menu no longer opens WinMenu after the win.
		string time = Regex.Match(output, "Timer text=\"(00:1\\d)\"\n  tittle\n    t_vin").Groups[1].Value;
		Assert.Contains("WinTimer\n  Timer text=\"" + time + "\"", output);
		Assert.Contains("no active object: WinMenu", output);
	}

	[Fact]
	public void MainMenuButtonSavesTheGameAndContinueRestoresIt()
	{
		Play.Start("MainMenu", "click Medium", "click Double");
		int empty = Play.Cells().IndexOf(".  ");
		Play.Run("click " + empty, "click Num5", "wait 2");
		string board = Play.Run("board");
		Play.Run("click Menu", "click MainMenu");

		// The header holds the board, difficulty 1 for Medium, then the float seconds, here just
		// over two.
		Assert.StartsWith("Double,1,2.", File.ReadAllText(Play.Data + "/continue.txt"));
		// Difficulty is reset so that its value after Continue can come only from the file.
		cGlobal.m_difficulty = 0;
		string output = Play.Run("click Butt_ContinueGame", "board", "show WinTimer");
		Assert.Contains(board, output);
		Assert.Contains("Timer text=\"00:02\"", output);
		Assert.Equal(1, cGlobal.m_difficulty);
		Assert.Equal("None\n", File.ReadAllText(Play.Data + "/continue.txt"));

		// This key chord wins the game, as the in-game menu test shows WinStats after it. Leaving
		// through WinMainMenu then leaves no game to continue and no Continue button.
		Play.Run("key Space J W", "click WinMainMenu");
		Assert.False(cGlobal.isHaveGameToContinue());
		Assert.DoesNotContain("Butt_ContinueGame", Play.Run("show WinMain"));
	}

	[Fact]
	public void InGameMenuBlursAndClosesAndRestartsAndAsksBeforeExit()
	{
		Play.Game("Classic");
		Assert.Contains("Camera1 blur=True", Play.Run("click Menu", "show Camera1", "show WinMenu"));
		Assert.Contains("Camera1 blur=False", Play.Run("click Menu", "show Camera1"));
		Assert.Contains("WinMenu\n  Restart", Play.Run("key Escape", "show WinMenu"));
		Assert.Contains("no active object: WinMenu", Play.Run("key Escape", "show WinMenu"));

		Assert.Contains("WinExit\n  ExitYes", Play.Run("click Menu", "click ExitGame", "show WinExit"));
		// While WinExit is open the blur is off. ExitNo hides WinExit and brings WinMenu back with
		// the blur on, in exactly this printed order.
		string output = Play.Run("show Camera1", "click ExitNo", "show WinExit", "show WinMenu", "show Camera1");
		Assert.Contains("Camera1 blur=False\nm_numTimesBlurActivated = 1\nno active object: WinExit\nWinMenu\n  Restart", output);
		Assert.EndsWith("Camera1 blur=True\n", output);

		Assert.Contains("Difficulty: 0", Play.Run("click Restart"));
		Assert.Null(GameObject.Find("WinMenu"));
		Assert.Contains("WinStats", Play.Run("key Space J W", "show WinStats"));
	}

	[Fact]
	public void ExitYesInTheGameSavesSettingsAndGameAndEndsTheProcess()
	{
		// ExitYes ends the process, so it runs in a fresh one with its own data folder. The
		// trailing "show WinMenu" prints nothing because no input is read after the exit.
		string data = Play.NewFolder();
		string output = Play.Process(data, "Game", "click Menu", "click ExitGame", "click ExitYes", "show WinMenu");

		Assert.Contains("[analytics] event Cross time_in_seconds=0", output);
		Assert.DoesNotContain("WinMenu", output);
		Assert.True(File.Exists(data + "/data.xml"));
		Assert.StartsWith("Cross,0,", File.ReadAllText(data + "/continue.txt"));
	}

	[Fact]
	public void TimerCountsWhileNotPaused()
	{
		Play.Game("Classic");
		Assert.Contains("Timer text=\"00:03\"", Play.Run("wait 3", "show WinTimer"));
		// While the menu is open the timer stands still: two seconds of waiting add nothing, and
		// one more after closing gives 4.
		Assert.Contains("Timer text=\"00:03\"", Play.Run("click Menu", "wait 2", "show WinTimer"));
		Assert.Contains("Timer text=\"00:04\"", Play.Run("click Menu", "wait 1", "show WinTimer"));
	}

	[Fact]
	public void MenuButtonsSendTheTimeAsAnEventNamedAfterTheBoard()
	{
		Play.Game("Trio");
		Assert.Contains("[analytics] event Trio time_in_seconds=2", Play.Run("wait 2", "click Menu", "click Restart"));
		Assert.Contains("[analytics] event Trio time_in_seconds=1", Play.Run("wait 1", "click Menu", "click MainMenu"));
	}

	[Fact]
	public void BoardWithoutGroupsFileOpensTheGroupEditor()
	{
		// The groups file is moved aside so Classic has none and the editor opens. The working
		// directory is a temp folder because the editor saves Classic_groups.txt there; the
		// finally block undoes both.
		string groups = System.AppContext.BaseDirectory + "Resources/groups/Classic_groups.txt";
		string folder = Play.NewFolder(), before = Directory.GetCurrentDirectory();
		File.Move(groups, groups + ".off");
		try
		{
			Directory.SetCurrentDirectory(folder);
			Play.Game("Classic");
			// N begins a quad. Clicked cells are marked '*' until Space ends the group and clears
			// the marks.
			Play.Run("key N", "click 0", "click 1", "click 2");
			Assert.Equal(3, Play.Cells().Count(c => c == ". *"));
			Play.Run("key Space");
			Assert.Equal(0, Play.Cells().Count(c => c[2] == '*'));
			// The second Space ends an empty group, which adds no line. S writes the quad's name,
			// Grid, then one line per group.
			Play.Run("click 9", "click 10", "key Space", "key Space", "key S");

			Assert.Equal("Grid\n0,1,2\n9,10\n", File.ReadAllText(folder + "/Classic_groups.txt"));

			// A group ended with no cells adds nothing; a second save writes the quad's name again.
			Play.Run(Enumerable.Range(18, 7).SelectMany(i => new[] { "click " + i, "key Space" }).ToArray());
			Play.Run("key N", "click 27", "key Space", "key S");
			string sevenGroups = string.Concat(Enumerable.Range(18, 7).Select(i => i + "\n"));
			Assert.Equal("Grid\n0,1,2\n9,10\n" + sevenGroups + "Grid\n27\n", File.ReadAllText(folder + "/Classic_groups.txt"));
		}
		finally
		{
			Directory.SetCurrentDirectory(before);
			File.Move(groups + ".off", groups);
		}
	}
}
