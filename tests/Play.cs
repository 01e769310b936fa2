using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the example's scenes and typed commands, as a user does.</summary>
static class Play
{
	public static readonly string Data = NewFolder();

	/// <summary>cGlobal.init runs once a process: here, before any test sets what it would read over.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Init()
	{
		Application.persistentDataPath = Data;
		Host.Start("MainMenu");
	}

	public static string NewFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "sudoku-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	/// <summary>Starts the scene in this process, runs the commands and returns what was printed.</summary>
	public static string Start(string scene, params string[] commands)
	{
		return Capture(() =>
		{
			Host.Start(scene);
			Array.ForEach(commands, Host.Run);
		});
	}

	public static string Run(params string[] commands)
	{
		return Capture(() => Array.ForEach(commands, Host.Run));
	}

	private static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>The example as a process of its own: a fresh start, which "exit yes" ends.</summary>
	public static string Process(string data, string scene, params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " " + scene)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		start.Environment["SUDOKU_DATA_PATH"] = data;
		using Process process = System.Diagnostics.Process.Start(start);
		process.StandardInput.Write(string.Join("\n", commands) + "\n");
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return output;
	}

	/// <summary>The `board` command's cells, row by row: digit or ".", fixed "#" or wrong "!", selected "*".</summary>
	public static List<string> Cells()
	{
		return Run("board").Split('\n').Where(l => l.Length > 0 && !l.StartsWith("hints"))
			.SelectMany(l => Enumerable.Range(0, (l.Length + 2) / 3).Select(i => l.Substring(i * 3, Math.Min(3, l.Length - i * 3)).PadRight(3)))
			.Where(c => c != "   ").ToList();
	}

	/// <summary>The hints that the `board` command shows, by cell name.</summary>
	public static Dictionary<string, string> Hints()
	{
		string line = Run("board").Split('\n').FirstOrDefault(l => l.StartsWith("hints ")) ?? "hints";
		return line.Split(' ').Skip(1).Select(h => h.Split(':')).ToDictionary(h => h[0], h => h[1]);
	}

	public static T Get<T>(string name) where T : class
	{
		return GameObject.Find(name)?.GetComponent<T>();
	}

	/// <summary>Starts the Game scene on a board, as the main menu would.</summary>
	public static string Game(string board, int difficulty = 0)
	{
		cGlobal.m_puzzleName = board;
		cGlobal.m_difficulty = difficulty;
		return Start("Game");
	}

	/// <summary>A digit for each empty cell of a 9x9 grid (0 for empty) so that no row, column or box repeats.</summary>
	public static bool Solve(int[] grid)
	{
		int i = Array.IndexOf(grid, 0);
		if (i < 0)
		{
			return true;
		}
		for (int d = 1; d <= 9; d++)
		{
			if (Enumerable.Range(0, 81).All(j => grid[j] != d
				|| (j / 9 != i / 9 && j % 9 != i % 9 && (j / 27 != i / 27 || j % 9 / 3 != i % 9 / 3))))
			{
				grid[i] = d;
				if (Solve(grid))
				{
					return true;
				}
			}
		}
		grid[i] = 0;
		return false;
	}
}
