/*
 * Checks start-up, the settings window, the main menu, the music player and screenshots through
 * typed commands. Whatever needs a fresh start or an exit runs the example as its own process with
 * a new data folder, so settings written in one run can be read by the next. The rest runs in this
 * process and shares its cGlobal state.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Start-up, settings, main menu, music and screenshot, through the example's commands.</summary>
public class MenuTests
{
	[Fact]
	public void StartUpInitsThenShowsTheMainMenuAfterOneSecond()
	{
		string data = Play.NewFolder();
		File.WriteAllText(data + "/data.xml", "<data><background>4</background></data>");

		// WinMain is checked before the one-second wait, when it must still be hidden.
		string output = Play.Process(data, "Intro", "show WinMain", "wait 1", "show Back1",
			"show Screenshot Maker", "show Music Manager");

		Assert.Contains("[analytics] start", output);
		Assert.Contains("no active object: WinMain", output);
		// Background 4 from data.xml is read at start-up and shown as sprite Back4.
		Assert.Contains("Back1 sprite=Back4", output);
		Assert.DoesNotContain("no active object: Screenshot Maker", output);
		Assert.Contains("Music Manager clip=", output);
	}

	[Fact]
	public void SettingsAreWrittenOnExitOrQuitAndReadOnTheNextStart()
	{
		string data = Play.NewFolder();
		// Two steps forward from Back1 select Back3. The settings are written when ExitYes ends
		// this run.
		Play.Process(data, "Intro", "wait 1", "click Settings", "click BackNext", "click BackNext",
			"set GameHints/Checkbox true", "set Game Volume/Slider 0.5", "set Music Volume/Slider 0.25",
			"click SettingsClose", "click Butt_exit", "click ExitYes", "show WinMain");

		string output = Play.Process(data, "Intro", "wait 1", "show Back1", "click Settings", "show WinSettings",
			"click BackNext");
		Assert.Contains("Back1 sprite=Back3", output);
		Assert.Contains("GameHints\n    Checkbox checked=True", output);
		Assert.Contains("Game Volume\n    Slider value=0.50", output);
		Assert.Contains("Music Volume\n    Slider value=0.25", output);

		// The input ended there: the quit listener wrote the settings again.
		Assert.Contains("Back1 sprite=Back4", Play.Process(data, "Intro", "wait 1", "show Back1"));
	}

	[Fact]
	public void MainMenuPicksDifficultyThenBoardAndGoesBack()
	{
		// Clearing the save hides the Continue button, so the output must never name it.
		cGlobal.clearSaveGameFile();
		string output = Play.Start("MainMenu", "show WinMain", "click Hard", "show WinMain", "show WinModes",
			"click BackToMenu", "show WinModes", "click Butt_exit", "show WinExit", "click ExitNo", "show WinExit",
			"click Medium", "click Sohei");

		Assert.DoesNotContain("Butt_ContinueGame", output);
		Assert.Contains("no active object: WinMain", output);
		Assert.Contains("WinModes\n  Classic", output);
		Assert.Contains("no active object: WinModes", output);
		Assert.Contains("WinExit\n  ExitYes", output);
		Assert.Contains("no active object: WinExit", output);
		Assert.Equal("Game", Application.loadedLevelName);
		// The last difficulty picked counts: Hard, then back, then Medium gives 1. The Sohei board
		// has 288 cells.
		Assert.Equal(1, cGlobal.m_difficulty);
		Assert.Equal(288, Play.Cells().Count);
	}

	[Fact]
	public void SettingsWindowChangesBackgroundVolumesResolutionAndHints()
	{
		string output = Play.Start("MainMenu", "click Settings", "show Camera1");
		Assert.Contains("Camera1 blur=True", output);
		GameObject window = GameObject.Find("WinSettings");

		// Seven steps forward reach Back7, and seven back return to Back1 on both the preview and
		// the menu background.
		for (int i = 0; i < 7; i++) Play.Run("click BackNext");
		Assert.Equal("Back7", Play.Get<UISprite>("Back1").spriteName);
		for (int i = 0; i < 7; i++) Play.Run("click BackPrev");
		Assert.Equal("Back1", Play.Get<UISprite>("Background").spriteName);
		Assert.Equal("Back1", Play.Get<UISprite>("Back1").spriteName);

		// The game volume goes to AudioListener and cGlobal, while the music volume goes to the
		// Music Manager's AudioSource.
		Play.Run("set Game Volume/Slider 0.5", "set Music Volume/Slider 0.25", "wait 0.5");
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(0.5f, cGlobal.m_gameVolume);
		Assert.True(Play.Get<AudioSource>("Music Manager").volume <= 0.25f);

		Assert.Contains("text=\"1280 x 720\"", Play.Run("click ResNext", "show Resolution"));
		// One step up from the current mode gives 1280 x 720, and three steps down from there
		// reach 800 x 600. Apply prints the chosen mode.
		output = Play.Run("click ResPrev", "click ResPrev", "click ResPrev", "show Resolution",
			"set FullScreen/Checkbox true", "click Apply");
		Assert.Contains("text=\"800 x 600\"", output);
		Assert.Contains("[screen] 800 x 600, full screen", output);

		Play.Run("click SettingsClose");
		Assert.False(window.activeSelf);
		// Closing removes the cOptions component as well as hiding the window and turning off the
		// blur.
		Assert.Null(window.GetComponent<cOptions>());
		Assert.False(Play.Get<Blur>("Camera1").enabled);

		cGlobal.m_isShowHints = false;
		Play.Game("Classic");
		Assert.Empty(Play.Hints());
		Play.Run("click Menu", "click Settings", "set GameHints/Checkbox true");
		// Hints follow the checkbox at once. Classic at Easy has 81 - 36 = 45 empty cells, each
		// with a hint.
		Assert.Equal(81 - 36, Play.Hints().Count);
		Play.Run("set GameHints/Checkbox false");
		Assert.Empty(Play.Hints());
	}

	[Fact]
	public void MusicWaitsFadesInPlaysFadesOutAndGoesOn()
	{
		// Snapshots are taken at 2, 4, 6, 10, 12 and 15 seconds: silent before the first track,
		// fading in, full, fading out, stopped, then a next track playing.
		string output = Play.Process(Play.NewFolder(), "Intro", "wait 2", "show Music Manager", "wait 2",
			"show Music Manager", "wait 2", "show Music Manager", "wait 4", "show Music Manager", "wait 2",
			"show Music Manager", "wait 3", "show Music Manager");

		string[] states = System.Text.RegularExpressions.Regex.Matches(output, "Music Manager (.*)\n")
			.Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal("clip=none volume=1.00 stopped", states[0]);
		Assert.Matches("clip=Track1 volume=0\\.[3-6]\\d playing", states[1]);
		Assert.Equal("clip=Track1 volume=1.00 playing", states[2]);
		Assert.Matches("clip=Track1 volume=0\\.[3-7]\\d playing", states[3]);
		Assert.Matches("volume=0.00 stopped", states[4]);
		Assert.Matches("clip=Track\\d volume=0\\.\\d\\d playing", states[5]);
	}

	[Fact]
	public void F12WritesNumberedScreenshots()
	{
		// Each F12 writes the next numbered file into the data folder.
		Play.Start("MainMenu", "key F12", "key F12");

		Assert.True(File.Exists(Play.Data + "/screenshot1.png"));
		Assert.True(File.Exists(Play.Data + "/screenshot2.png"));
	}
}
