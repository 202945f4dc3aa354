/*
 * Opens the BombHit and Levels screens straight from saved prefs, presses their buttons, and
 * checks which prefs each one keeps, resets or banks, and which scene follows. The last test
 * checks how the score popup and the time-up sign change frame by frame.
 */
using UnityEngine;
using Xunit;

// The screens after a round and the effects: jobs 14 to 16, and the failed level.
public class ScreenTests : Play
{
	/// <summary>
	/// A bombed level-4 game: 30 points banked at the last level end, and 45 scored since.
	/// </summary>
	static readonly (string, int)[] bombed = { ("Level", 4), ("LevelEndScore", 30), ("Score", 45), ("HighScore", 50), ("Target", 200), ("TimeLimit", 90) };

	[Fact]
	public void BoomScreenWaitsForRetryNewGameOrQuit()
	{
		// The screen waits on its own; a tap restores the banked 30 and all three power-up flags,
		// and Main loads on the next frame.
		Begin("BombHit", bombed);
		Run("wait 0.5");
		Assert.Equal("BombHit", Host.scene);
		Assert.True(Drawn("繁荣 !!!") && Drawn("得分了 45"));
		Program.Swipe(640, 300, 640, 300);
		Assert.Equal((30, 1, 1, 1), (Pref("Score"), Pref("isShield"), Pref("isBomb"), Pref("isBonus")));
		Host.Frame();
		Assert.Equal("Main", Host.scene);

		Begin("BombHit", bombed);
		Run("click 640 376");
		Assert.Equal(("Startup", 50, 0, 0), (Host.scene, Pref("HighScore"), Pref("Level"), Pref("LevelEndScore")));

		Begin("BombHit", bombed);
		// Quit keeps the level, banked score, high score and target, but zeroes Score and
		// TimeLimit.
		Run("click 640 451");
		Assert.True(Host.quit);
		Assert.Equal((4, 30, 50, 200, 0, 0), (Pref("Level"), Pref("LevelEndScore"), Pref("HighScore"), Pref("Target"), Pref("Score"), Pref("TimeLimit")));
	}

	[Fact]
	public void ClearedLevelBanksTheScoreAndLeadsOn()
	{
		(string, int)[] cleared = { ("Level", 1), ("Target", 60), ("Score", 61), ("HighScore", 40), ("Timer", 90) };
		// Score 61 beats target 60, so it is banked, lifts the high score from 40, sets the next
		// target to 140 and arms the shield but not the bomb.
		Begin("Levels", cleared);
		Assert.Equal((61, 61, 140, 1, 0), (Pref("LevelEndScore"), Pref("HighScore"), Pref("Target"), Pref("isShield"), Pref("isBomb")));
		Run("wait 1");
		Assert.True(Drawn("StageClearBG") && Drawn("你的分数 : 61") && Drawn("高分 : 61") && Drawn("下一个目标 : 140"));
		Run("click 640 453");
		Assert.Equal(("Main", 2), (Host.scene, Pref("Level")));

		Begin("Levels", cleared);
		Run("click 640 590");
		Assert.Equal(("MainMenuChecking", 61, 0, 0), (Host.scene, Pref("HighScore"), Pref("Level"), Pref("Timer")));
	}

	[Fact]
	public void ScoreEqualToTheTargetFailsTheLevel()
	{
		// A score equal to the target fails and banks nothing; a retry on level 1 restarts from 0,
		// while on level 2 below it restores the banked 20.
		Begin("Levels", ("Level", 1), ("Target", 60), ("Score", 60), ("LevelEndScore", 20), ("HighScore", 70), ("Timer", 120));
		Assert.True(Drawn("StageFailedBG") && Drawn("得分了: 60"));
		Assert.Equal(20, Pref("LevelEndScore"));
		Run("click 640 468");
		Assert.Equal(("Main", 0), (Host.scene, Pref("Score")));

		// A game started anew on level 2 keeps its saved target.
		Begin("Main", ("Level", 2), ("Score", 30), ("Target", 200), ("LevelEndScore", 20));
		Assert.True(Drawn("目标 : 200"));
		Application.LoadLevel("Levels");
		Host.Frame();
		Assert.True(Drawn("StageFailedBG"));
		Run("click 640 468");
		Assert.Equal(("Main", 20), (Host.scene, Pref("Score")));

		Begin("Levels", ("Level", 1), ("Target", 60), ("Score", 60), ("HighScore", 70), ("Timer", 120));
		Run("click 640 597");
		Assert.Equal(("MainMenuChecking", 120, 70, 0), (Host.scene, Pref("Timer"), Pref("HighScore"), Pref("Level")));
	}

	[Fact]
	public void PopupsRiseAndFadeAndTimeUpFadesIn()
	{
		Begin("Main");
		Run(Throw(0), "wait 1");
		GameObject popup = Find("scorePop(Clone)");
		Vector3 position = popup.transform.position;
		float alpha = popup.renderer.material.color.a;
		Host.Frame();
		// Each frame the popup rises 0.02 and loses 0.02 alpha.
		Assert.Equal(position.y + 0.02f, popup.transform.position.y, 4);
		Assert.Equal(alpha - 0.02f, popup.renderer.material.color.a, 4);
		Run("wait 2");
		Assert.Null(Find("scorePop(Clone)"));

		Object.Instantiate(Game.TimeupObj, Game.timeupPos.position, Quaternion.identity);
		Host.Frame();
		GameObject timeUp = Find("TimeupObj(Clone)");
		Assert.Equal(0.05f, timeUp.renderer.material.color.a, 4);
		Assert.Equal(4.95f, timeUp.transform.position.z, 4);
		Run("wait 2.1");
		Assert.Null(Find("TimeupObj(Clone)"));
	}
}
