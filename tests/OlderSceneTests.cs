/*
 * Covers the two older scenes. In cGameManager, cells named "x,y" are picked by mouse and filled
 * through number pads. In cGame, cells named cell_x_y are hovered and filled by digit keys. Both
 * also solve the board with Play.Solve and enter every blank to reach victory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The older scenes: cGameManager (one 9x9 board with pads) and cGame (the first prototype).</summary>
public class OlderSceneTests
{
	[Fact]
	public void OlderGamePicksCellsByMouseWithPadsHintsAndVictory()
	{
		cGlobal.m_isShowHints = true;
		cGlobal.m_difficulty = 1;
		Play.Start("cGameManager");
		List<string> cells = Play.Cells();
		// At difficulty 1 this scene shows 45 givens.
		Assert.Equal(45, cells.Count(c => c[1] == '#'));
		List<int> empty = Enumerable.Range(0, 81).Where(i => cells[i][0] == '.').ToList();
		// Names put the column first, so index 10 is "1,1".
		List<string> names = empty.Select(i => i % 9 + "," + i / 9).ToList();
		Dictionary<string, string> hints = Play.Hints();

		Assert.Contains("Phone1", Play.Run("click " + names[0], "show SelectFrame", "show Phone1"));
		// A hint lists the cell's candidates, and its first digit is entered into the first empty
		// cell.
		Play.Run("click Num" + hints[names[0]][0]);
		// A digit missing from the second cell's candidates is sure to be marked wrong.
		char wrong = "123456789".First(d => !hints[names[1]].Contains(d));
		Play.Run("click " + names[1], "click Num" + wrong);
		cells = Play.Cells();
		Assert.Equal(hints[names[0]][0] + "  ", cells[empty[0]]);
		Assert.Equal(wrong + "! ", cells[empty[1]]);
		Assert.False(Play.Hints().ContainsKey(names[0]));
		Play.Run("click " + names[1], "click Num0");
		Assert.Contains(names[1], Play.Hints().Keys);

		// A right click hides the pad. Alpha2 then switches later picks to the second pad, Phone2.
		Assert.Contains("no active object: Phone1", Play.Run("click " + names[2], "rclick", "show Phone1"));
		Assert.Contains("Phone2\n", Play.Run("key Alpha2", "click " + names[2], "show Phone2", "click NumClose"));
		Play.Run("click Settings", "set GameHints/Checkbox false", "click SettingsClose");
		Assert.Empty(Play.Hints());

		// Space forces the victory here, with its sound and a timer in WinStats.
		string victory = Play.Run("key Space", "show WinStats");
		Assert.Contains("[audio] play Victory1", victory);
		Assert.Matches("Timer text=\"00:\\d\\d\"\n  tittle\n    t_vin\\d", victory);
		Play.Run("click Restart2");
		Assert.Equal("Game", Application.loadedLevelName);

		// Solved through the pads, each digit entered twice: a correct digit entered again stays correct.
		Play.Start("cGameManager");
		int[] grid = Play.Cells().Select(c => c[0] == '.' ? 0 : c[0] - '0').ToArray();
		List<int> blanks = Enumerable.Range(0, 81).Where(i => grid[i] == 0).ToList();
		Assert.True(Play.Solve(grid));
		string solved = string.Empty;
		foreach (int i in blanks)
		{
			string cell = "click " + i % 9 + "," + i / 9, digit = "click Num" + grid[i];
			// Each digit is entered twice. A correct digit entered again must stay put, or no
			// victory sound follows.
			solved += Play.Run(cell, digit, cell, digit);
		}
		Assert.Contains("[audio] play Victory1", solved);
	}

	[Fact]
	public void FirstPrototypeShowsTipsTakesDigitKeysAndReloadsWhenDone()
	{
		Play.Start("cGame");
		List<string> cells = Play.Cells();
		// The prototype shows 33 givens.
		Assert.Equal(33, cells.Count(c => c[1] == '#'));
		int[] grid = cells.Select(c => c[0] == '.' ? 0 : c[0] - '0').ToArray();
		int first = System.Array.IndexOf(grid, 0);
		string name = "cell_" + first % 9 + "_" + first / 9;

		string tip = Play.Run("hover " + name, "show Tip");
		Assert.Matches("Tip text=\"Tip:( \\d)+\"", tip);
		// The tip lists candidates, each after a space, so a digit not found that way is wrong.
		char wrong = "123456789".First(d => !tip.Contains(" " + d));
		Play.Run("key Alpha" + wrong);
		Assert.Equal(wrong + "! ", Play.Cells()[first]);
		Play.Run("key Alpha0");
		Assert.Equal(".  ", Play.Cells()[first]);

		Assert.True(Play.Solve(grid));
		for (int i = 0; i < 81; i++)
		{
			if (cells[i][0] == '.')
			{
				Play.Run("hover cell_" + i % 9 + "_" + i / 9, "key Alpha" + grid[i], "key Alpha" + grid[i]);
			}
		}
		Assert.Contains("WinStats\n  Title", Play.Run("show WinStats"));
		// Done prints a line with "tries!" and closes WinStats.
		Assert.Contains("tries!", Play.Run("click Done"));
		Assert.Null(GameObject.Find("WinStats"));
	}
}
