/*
 * Drives the main menu and the Stage 1 screen through Play's helpers, with clicks, moves and keys
 * given in GUI pixels of the 1280 × 720 screen. After each step it checks the scene name, what the
 * last repaint drew and the stored PlayerPrefs. Settings, quitting, starting, resuming and saved
 * progress each get their own test.
 */
using UnityEngine;
using Xunit;

// The main menu and the Stage 1 screen: jobs 1 to 4 and 17.
public class MenuTests : Play
{
	[Fact]
	public void PlayLoadsMainFromTheMenu()
	{
		Begin("MainMenuChecking");
		// A click runs three frames: the press, the release, and one more. The load that the
		// release asks for takes place in that last frame, so the scene is already Main at the
		// assert.
		Run("click 659 425");
		Assert.Equal("Main", Host.scene);
		Assert.True(Menu.fromMainMenu);
	}

	[Fact]
	public void SettingsFlipTheSoundAndSetTheTimer()
	{
		Begin("MainMenuChecking", ("Score", 40), ("Timer", 120));
		Run("click 192 502");
		Assert.True(Drawn("SettingBG"));
		// The open list sets nothing until an entry is picked.
		Run("click 640 500", "move 640 580", "move 640 581");
		Assert.Equal((40, 120), (Pref("Score"), Pref("Timer")));
		Run("click 640 580");
		Assert.Equal((90, 60, 0, 1), (Pref("Timer"), Pref("Target"), Pref("Score"), Pref("Level")));
		Run("click 640 500", "click 640 640");
		Assert.Equal((150, 80), (Pref("Timer"), Pref("Target")));
		Run("click 640 331");
		Assert.False(Menu.SoundCheck);
		Run("key Escape");
		Assert.False(Drawn("SettingBG"));
		// Back from a round, the menu keeps the sound off until the button is pressed.
		Run("click 659 425", "key Escape", "click 640 565", "click 192 502");
		Assert.False(Menu.SoundCheck);
		Run("click 640 331");
		Assert.True(Menu.SoundCheck);
	}

	[Fact]
	public void QuitAsksFirst()
	{
		Begin("MainMenuChecking");
		Run("click 1088 504");
		Assert.True(Drawn("QuitScreenImg"));
		Run("click 1088 576");
		Assert.False(Drawn("QuitScreenImg"));
		Assert.False(Host.quit);
		Run("click 1088 504", "click 281 576");
		Assert.True(Host.quit);
	}

	[Fact]
	public void StageOneStartsResumesOrQuits()
	{
		(string, int)[] saved = { ("Level", 4), ("LevelEndScore", 30), ("Target", 200), ("Timer", 90), ("HighScore", 50) };
		Begin("Startup", saved);
		Assert.True(Drawn("Stage 1") && Drawn("Target : 60"));
		Run("click 640 529");
		Assert.Equal((90, 200), (Pref("Timer"), Pref("Target")));
		// Picking the entry shown leaves the list open.
		Run("click 640 559");
		Assert.Equal((50, 50), (Pref("Timer"), Pref("Target")));
		Run("click 640 679");
		Assert.Equal((150, 80), (Pref("Timer"), Pref("Target")));
		// Swipe on its own runs only the press and release frames. The prefs are checked while
		// Startup is still the scene, and the load of Main comes with the Frame below.
		Program.Swipe(640, 281, 640, 281);
		Assert.Equal((30, 200, 1, 1, 1), (Pref("Score"), Pref("Target"), Pref("isShield"), Pref("isBomb"), Pref("isBonus")));
		Host.Frame();
		Assert.Equal("Main", Host.scene);

		Begin("Startup", saved);
		// These flags are set before the click, so the assert below shows that the click cleared
		// them.
		foreach (string flag in new[] { "isShield", "isBomb", "isBonus" }) PlayerPrefs.SetInt(flag, 1);
		Program.Swipe(640, 356, 640, 356);
		Assert.Equal((0, 0, 0), (Pref("isShield"), Pref("isBomb"), Pref("isBonus")));
		Host.Frame();
		Assert.Equal(("Main", 0, 1, 0, 90), (Host.scene, Pref("Score"), Pref("Level"), Pref("LevelEndScore"), Pref("TimeLimit")));

		Begin("Startup", saved);
		Run("key Escape");
		Assert.True(Host.quit);
		Assert.Equal((4, 30, 50, 200, 0), (Pref("Level"), Pref("LevelEndScore"), Pref("HighScore"), Pref("Target"), Pref("Timer")));
	}

	[Fact]
	public void ContinueNeedsABankedScore()
	{
		Begin("Startup", ("Level", 2), ("Target", 140));
		// Without a saved LevelEndScore only two buttons are drawn. The click that resumes a round
		// in the test above does nothing here.
		Assert.Equal(2, Host.draws.FindAll(d => d.kind == "button").Count);
		Run("click 640 281");
		Assert.Equal("Startup", Host.scene);
	}

	[Fact]
	public void SavedProgressOutlivesTheProgram()
	{
		string file = Begin("Startup", ("Level", 3), ("LevelEndScore", 40), ("HighScore", 50), ("Target", 200), ("Score", 7));
		Run("click 640 431");
		Assert.True(Host.quit);
		// Scenes.Start reloads PlayerPrefs from the file and drops what was in memory, so these
		// values are only what Quit wrote.
		Scenes.Start(file);
		Assert.Equal((3, 40, 50, 200, 0), (Pref("Level"), Pref("LevelEndScore"), Pref("HighScore"), Pref("Target"), Pref("Score")));
	}
}
