/*
 * Drives the Main scene through Play's helpers: each test starts a fresh player with chosen prefs,
 * feeds swipes, clicks, keys and waits, then reads prefs, HUD text, spawned clones and played
 * sounds. Throw(x) swipes from the ball toward screen x 640 + 178x, so x from -3 to 3 reaches
 * bottles 0 to 6; Throw(0), for example, swipes straight up and breaks bottle 3.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A round in the Main scene: jobs 5 to 13, and the rules that they rest on.
public class RoundTests : Play
{
	[Fact]
	public void RoundStartsFromTheSavedGame()
	{
		Begin("Main");
		Assert.Equal((1, 60, 90, 0), (Pref("Level"), Pref("Target"), Pref("Timer"), Pref("Score")));
		Assert.Equal(Find("SpwanPoint").transform.position, Assert.Single(Balls).transform.position);
		Assert.All(Enumerable.Range(0, 7), i => Assert.StartsWith("Bottels", Texture(i)));

		// Clicking from the menu starts a new game that clears the saved level, score and both
		// power-ups; with 120 seconds saved, the level 1 target comes out at 70 rather than 60.
		Begin("MainMenuChecking", ("Level", 3), ("Timer", 120), ("Score", 50), ("isShield", 1), ("isBomb", 1));
		Run("click 659 425");
		Assert.Equal((1, 70, 0, 0, 0), (Pref("Level"), Pref("Target"), Pref("Score"), Pref("isShield"), Pref("isBomb")));
	}

	[Fact]
	public void BonusRoundLastsThirtySecondsAndRefillsEachBottle()
	{
		// The bonus flag is spent on load, and the clock shows 30 seconds instead of the saved 90.
		Begin("Main", ("Level", 4), ("Timer", 90), ("isBonus", 1));
		Assert.Equal(0, Pref("isBonus"));
		Assert.True(Drawn("计时器: 30"));
		Run(Throw(0), "wait 1");
		Assert.StartsWith("BrokenBottels", Texture(3));
		Run("wait 0.5");
		Assert.StartsWith("Bottels", Texture(3));
	}

	[Fact]
	public void SwipeUpThrowsTheBallAndTheCursorAims()
	{
		Begin("Main");
		// This is Throw(1). A throw leaves a new ball at the spawn point, so Balls[0] is the
		// flying one, moving about 1 sideways and 10 forward.
		Run("swipe 640 568 818 368");
		Assert.Equal(2, Balls.Count);
		Assert.Equal(1, Balls[0].rigidbody.velocity.x, 1);
		Assert.Equal(10, Balls[0].rigidbody.velocity.z, 3);
		Assert.True(Game.gameStart);
		Run("move 1000 400");
		Assert.True(Find("Toop").transform.rotation.y < 0 && Balls[0].transform.rotation.y < 0);
		Run("move 300 400");
		Assert.True(Find("Toop").transform.rotation.y > 0 && Balls[0].transform.rotation.y > 0);
	}

	[Fact]
	public void OnlyAnUpwardSwipeFromTheBallThrows()
	{
		// A downward swipe, and an upward swipe that starts away from the ball, both leave the
		// single ball resting at 0,-1,3.
		foreach (string swipe in new[] { "swipe 640 568 640 700", "swipe 200 568 200 368" })
		{
			Begin("Main");
			Run(swipe, "wait 0.5");
			Assert.Equal(new Vector3(0, -1, 3), Assert.Single(Balls).transform.position);
		}
	}

	[Fact]
	public void HitBreaksTheBottleAndScores()
	{
		Begin("Main");
		Run(Throw(0), "wait 1");
		Assert.Equal(1, Pref("Score"));
		Assert.StartsWith("BrokenBottels", Texture(3));
		Assert.True(Game.BootleHits[3]);
		Assert.StartsWith("BrokenBottelsAnimation", Find("BrokeAnimation(Clone)").renderer.material.name);
		Assert.Contains("BreakSound", Host.sounds);
		Assert.Equal("1", ((TextMesh)Find("scorePop(Clone)").GetComponent(typeof(TextMesh))).text);
		Assert.NotNull(Find("yesPop(Clone)"));
		Run("wait 0.2");
		// IncrementScore holds the next hit's points, so forcing it to 4 makes the second hit add
		// 4 (1 + 4 = 5) and show bravoPop.
		PlayerPrefs.SetInt("IncrementScore", 4);
		Run(Throw(2), "wait 1");
		Assert.Equal(5, Pref("Score"));
		Assert.NotNull(Find("bravoPop(Clone)"));
	}

	[Fact]
	public void NearMissPlaysTheSideAnimationAndBreaksNothing()
	{
		Begin("Main");
		// Swipes toward the far edges just miss: end bottles 6 and 0 play their side animations,
		// and HitSound plays once per throw.
		Run("swipe 600 568 1270 368", "swipe 680 568 10 368", "wait 1");
		Assert.Equal("LeftAnimate", ((Animation)Game.BottlePlane[6].GetComponent(typeof(Animation))).playing);
		Assert.Equal("RightAnimate", ((Animation)Game.BottlePlane[0].GetComponent(typeof(Animation))).playing);
		Assert.Equal(0, Pref("Score"));
		Assert.DoesNotContain(Game.BootleHits, hit => hit);
		Assert.Equal(new[] { "HitSound", "HitSound" }, Host.sounds);
	}

	[Fact]
	public void SoundOffPlaysNoClip()
	{
		Begin("Main", ("Level", 1), ("Timer", 60));
		Menu.SoundCheck = false;
		// The 60-second round ends inside the 62-second wait and moves to Levels, yet with sound
		// off no clip plays at all.
		Run(Throw(0), "swipe 600 568 1270 368", "wait 62");
		Assert.Equal(1, PlayerPrefs.GetInt("Score"));
		Assert.Equal("Levels", Host.scene);
		Assert.Empty(Host.sounds);
	}

	[Fact]
	public void ComboGrowsWithHitsAndResetsOnAMiss()
	{
		Begin("Main");
		// After one hit IncrementScore is 2; the second hit adds it (1 + 2 = 3) and raises it to
		// 3.
		Run(Throw(0), "wait 1.2");
		Assert.Equal(2, Pref("IncrementScore"));
		Run(Throw(1), "wait 1.2");
		Assert.Equal((3, 3), (Pref("Score"), Pref("IncrementScore")));
		// The broken bottle takes no second hit: the ball misses.
		Run(Throw(0), "wait 1.2");
		Assert.Equal((3, 1), (Pref("Score"), Pref("IncrementScore")));
	}

	[Fact]
	public void BrokenRowComesBackWithStars()
	{
		Begin("Main");
		// Breaking all seven bottles brings stars and their sound; a second later the row is whole
		// and every hit flag is cleared.
		for (int x = -3; x <= 3; x++) Run(Throw(x));
		Run("wait 1.2");
		Assert.All(Enumerable.Range(0, 7), i => Assert.StartsWith("BrokenBottels", Texture(i)));
		Assert.NotNull(Find("stars(Clone)"));
		Assert.Contains("starSound", Host.sounds);
		Run("wait 1");
		Assert.All(Enumerable.Range(0, 7), i => Assert.StartsWith("Bottels", Texture(i)));
		Assert.DoesNotContain(Game.BootleHits, hit => hit);
	}

	[Fact]
	public void HudShowsTheRoundUntilTimeIsUp()
	{
		Begin("Main", ("Level", 1), ("Timer", 60));
		// At level 1 with 60 seconds the target is 55.
		Assert.True(Drawn("得分了: 0") && Drawn("目标 : 55") && Drawn("水平 : 1") && Drawn("计时器: 60"));
		Run(Throw(0), "wait 1.5");
		Assert.True(Drawn("得分了: 1") && Drawn("计时器: 58"));
		Until(() => Find("TimeupObj(Clone)") != null, 60);
		Assert.Contains("timeAudio", Host.sounds);
		Host.Frame();
		Assert.Equal("Levels", Host.scene);
	}

	[Fact]
	public void PauseStopsTimeAndOffersResumeRestartQuit()
	{
		Begin("Main");
		// Escape holds both timeScale and the round timer even with a ball in flight; the first
		// button resumes.
		Run(Throw(3), "key Escape");
		float timer = Game.timer;
		Run("wait 1");
		Assert.Equal((0f, timer), (Time.timeScale, Game.timer));
		Assert.True(Drawn("PasueBG"));
		Run("click 640 349");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Drawn("PasueBG"));

		PlayerPrefs.SetInt("Level", 3);
		// Restart reloads Main at level 1, target 60 and no score, not yet started, even from
		// saved level 3.
		Run("key Escape", "click 640 453");
		Assert.Equal(("Main", 1, 60, 0, false), (Host.scene, Pref("Level"), Pref("Target"), Pref("Score"), Game.gameStart));
		Assert.Equal(1, Time.timeScale);

		PlayerPrefs.SetInt("Score", 5);
		Run("key Escape", "click 640 565");
		Assert.Equal(("MainMenuChecking", 0, 1f), (Host.scene, Pref("Score"), Time.timeScale));
	}

	[Fact]
	public void ShieldReflectsTheBallAndGoesWithFiveBroken()
	{
		Begin("Main", ("Level", 2), ("Timer", 90), ("isShield", 1));
		// With the shield flag on level 2, a shield appears within 30 s at a bottle position, and
		// a ball thrown at it returns with z velocity -10.
		Until(() => Find("Shield(Clone)") != null, 30);
		int at = (int)Find("Shield(Clone)").transform.position.x;
		Run(Throw(at), "wait 1");
		Assert.Equal(-10, Balls[0].rigidbody.velocity.z, 3);
		Assert.Contains("reflectSound", Host.sounds);
		// Four more throws make five broken bottles; the shield stays while they fly and is gone
		// once they land.
		foreach (int x in new[] { -3, -2, -1, 0, 1, 2, 3 }.Where(x => x != at).Take(4)) Run(Throw(x));
		Assert.NotNull(Find("Shield(Clone)"));
		Run("wait 1.2");
		Assert.Null(Find("Shield(Clone)"));
	}

	[Fact]
	public void BombEndsTheRound()
	{
		Begin("Main", ("Level", 3), ("Timer", 90), ("isBomb", 1));
		Until(() => Find("Bomb(Clone)") != null, 60);
		// The bomb hit spawns no new ball, and a second later BombHit loads.
		Run(Throw(Find("Bomb(Clone)").transform.position.x), "wait 1");
		Assert.NotNull(Find("bombAnimation(Clone)"));
		Assert.Contains("exploisionSound", Host.sounds);
		Assert.Single(Balls);
		Run("wait 1");
		Assert.Equal("BombHit", Host.scene);
	}
}
