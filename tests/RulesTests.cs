/*
 * Tests the rules on the game's classes directly, without typed commands. It covers a cell's
 * candidate list, how a quad maps its nine rows to rows, columns, squares and groups, the
 * generator on every board, resolution scrolling and the save file's layout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: candidates, quads and groups, generators, resolutions, save file.</summary>
public class RulesTests
{
	[Fact]
	public void CellCandidatesLeaveOutItsRowColumnAndBoxAndAFixedCellKeepsItsList()
	{
		List<cCell> cells = Enumerable.Range(0, 81).Select(i => new cCell { m_x = i % 9, m_y = i / 9 }).ToList();
		cells[5].m_number = 1;        // row 0
		cells[7 * 9].m_number = 2;    // column 0
		cells[2 * 9 + 2].m_number = 3; // box 0
		cells[5 * 9 + 5].m_number = 4; // elsewhere
		// Cell 0 loses 1 from its row, 2 from its column and 3 from its box. The 4 sits elsewhere
		// and stays a candidate.
		cells[0].calcPossibleNumbers(cells);
		Assert.Equal(new[] { 4, 5, 6, 7, 8, 9 }, cells[0].m_possibleNumbers);

		cells[80].m_isFixed = true;
		cells[80].m_possibleNumbers = new List<int> { 7 };
		// A fixed cell keeps the list it has instead of recomputing it.
		cells[80].calcPossibleNumbers(cells);
		Assert.Equal(new[] { 7 }, cells[80].m_possibleNumbers);
	}

	[Fact]
	public void QuadGivesRowsColumnsSquaresAndTheirGroups()
	{
		cQuad quad = new cQuad();
		for (int r = 0; r < 9; r++)
		{
			// Row r holds the ids 100 + 9r to 108 + 9r, so each id shows its row and column.
			quad.addRow(string.Join(",", Enumerable.Range(100 + r * 9, 9)), r);
		}
		Assert.Equal(Enumerable.Range(118, 9), quad.getRow(2));
		Assert.Equal(new[] { 103, 112, 121, 130, 139, 148, 157, 166, 175 }, quad.getCol(3));
		// getSquare(1, 2) takes box column 1 and box row 2, which means rows 6 to 8 and columns 3
		// to 5, starting at 100 + 54 + 3 = 157.
		Assert.Equal(new[] { 157, 158, 159, 166, 167, 168, 175, 176, 177 }, quad.getSquare(1, 2));

		// The 181 views cover ids 0 to 180, so every id in the quad has one.
		List<cCellView2> views = Enumerable.Range(0, 181).Select(i => new GameObject("v" + i).AddComponent<cCellView2>()).ToList();
		List<cCellsGroup> groups = new List<cCellsGroup>();
		quad.createGroups(groups, views);
		Assert.Equal(27, groups.Count);
		Assert.Equal("v118,v119,v120,v121,v122,v123,v124,v125,v126", groups[2].asString());
		Assert.Equal("v103,v112,v121,v130,v139,v148,v157,v166,v175", groups[12].asString());
		// Groups come as 9 rows, 9 columns, then 9 squares, with the first getSquare argument
		// outer: (1, 2) lands at 18 + 1 * 3 + 2 = 23.
		Assert.Equal("v157,v158,v159,v166,v167,v168,v175,v176,v177", groups[18 + 1 * 3 + 2].asString());
	}

	[Fact]
	public void GeneratorFillsEveryQuadOfEveryBoardWithoutConflict()
	{
		foreach (string board in Scenes.Boards.Keys)
		{
			Play.Game(board);
			cGameManager2 game = Play.Get<cGameManager2>("Code");
			// Lines without a comma, such as the Grid names, are dropped, and each nine remaining
			// lines form one quad in order.
			List<cQuad> quads = File.ReadAllText(System.AppContext.BaseDirectory + "Resources/groups/" + board + "_groups.txt")
				.Split('\n').Where(l => l.Contains(',')).Select((l, i) => (l, i)).GroupBy(x => x.i / 9).Select(rows =>
				{
					cQuad quad = new cQuad();
					foreach ((string line, int i) in rows) quad.addRow(line, i % 9);
					return quad;
				}).ToList();
			for (int round = 0; round < 5; round++)
			{
				// Cells are cleared before each of the five rounds, so every generation starts
				// from an empty board.
				game.m_cells.ForEach(c => c.number = 0);
				new cPuzzleGenerator().generatePuzzle(game, board, quads);
				foreach (cQuad quad in quads)
				{
					for (int i = 0; i < 9; i++)
					{
						foreach (List<int> group in new[] { quad.getRow(i), quad.getCol(i), quad.getSquare(i % 3, i / 3) })
						{
							Assert.Equal(Enumerable.Range(1, 9), group.Select(c => game.m_cells[c].number).OrderBy(n => n));
						}
					}
				}
			}
		}
	}

	[Fact]
	public void ResolutionScrollStopsAtTheListsEnds()
	{
		Resolution[] list = Screen.resolutions;
		cResolutionManager manager = new cResolutionManager(1024, 768, list);
		Assert.Equal("1024 x 768", manager.getCurrentAsString());
		// Scrolling clamps at both ends: -5 stops at the first mode, 800 x 600, and 100 at the
		// last, 1920 wide. Four back from there is 1024 x 768 again, so isChanged is false.
		manager.scroll(-5);
		Assert.Equal("800 x 600", manager.getCurrentAsString());
		Assert.True(manager.isChanged());
		manager.scroll(100);
		Assert.Equal(1920, manager.getCurrent().width);
		manager.scroll(-4);
		Assert.False(manager.isChanged());
		// A size that is not in the list falls back to the list's first entry.
		Assert.Equal("800 x 600", new cResolutionManager(333, 333, list).getCurrentAsString());
	}

	[Fact]
	public void SaveFileHoldsAGameUntilClearedAndNoneOrMissingMeansNoGame()
	{
		string file = Play.Data + "/continue.txt";
		File.Delete(file);
		Assert.False(cGlobal.isHaveGameToContinue());
		// A missing file reads as a single empty line.
		Assert.Equal(new[] { string.Empty }, cGlobal.loadGame());

		List<cCellView2> cells = new[] { 5, 0 }.Select(n => new GameObject().AddComponent<cCellView2>()).ToList();
		cells[0].m_number = 5;
		cells[0].m_isFixed = true;
		cGlobal.saveGame("Classic", 2, 12.5f, cells);
		Assert.True(cGlobal.isHaveGameToContinue());
		// The lines are the header (board, difficulty, seconds), the numbers and the fixed flags,
		// followed by an empty string after the final newline.
		Assert.Equal(new[] { "Classic,2,12.5", "5,0", "True,False", "" }, cGlobal.loadGame());

		File.WriteAllText(file, "Classic,2,12.5\n");
		// A header without the cell lines does not count as a game to continue.
		Assert.False(cGlobal.isHaveGameToContinue());
		cGlobal.clearSaveGameFile();
		Assert.False(cGlobal.isHaveGameToContinue());
		Assert.Equal("None\n", File.ReadAllText(file));
	}
}
